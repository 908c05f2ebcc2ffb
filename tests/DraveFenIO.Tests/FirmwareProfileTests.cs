using Devices;
using Xunit;

namespace DraveFenIO.Tests
{
    public class FirmwareProfileTests
    {
        private static FirmwareProfile Load(byte firmware, byte revision, byte variant = 255)
        {
            bool supported = false;
            FirmwareProfile profile =
                new FirmwareProfile(firmware, revision, ref supported, variant);
            Assert.True(supported);
            return profile;
        }

        private static bool IsSupported(byte firmware, byte revision)
        {
            bool supported = true;
            new FirmwareProfile(firmware, revision, ref supported);
            return supported;
        }

        /// <summary>
        /// Each generation accepts only its revision range; firmware 6 refuses revisions 3 and 4,
        /// and firmware 247 is refused but still sets Region240.
        /// </summary>
        [Fact]
        public void AcceptsOnlyTheListedFirmwareAndRevisionPairs()
        {
            byte[,] accepted =
            {
                { 1, 4 }, { 2, 2 }, { 3, 1 }, { 5, 2 }, { 9, 2 }, { 10, 2 }, { 11, 0 }, { 6, 2 },
                { 6, 5 }, { 6, 6 }, { 7, 2 }, { 4, 0 }, { 8, 0 }, { 12, 0 }
            };
            for (int i = 0; i < accepted.GetLength(0); i++)
            {
                Assert.True(IsSupported(accepted[i, 0], accepted[i, 1]));
            }
            byte[,] refused =
            {
                { 1, 5 }, { 2, 3 }, { 3, 2 }, { 5, 3 }, { 9, 3 }, { 10, 3 }, { 11, 1 }, { 6, 3 },
                { 6, 4 }, { 6, 7 }, { 7, 3 }, { 4, 1 }, { 8, 1 }, { 12, 1 }, { 0, 0 }, { 13, 0 },
                { 247, 0 }
            };
            for (int i = 0; i < refused.GetLength(0); i++)
            {
                Assert.False(IsSupported(refused[i, 0], refused[i, 1]));
            }

            bool supported = true;
            FirmwareProfile fw247 = new FirmwareProfile(247, 0, ref supported);
            Assert.False(supported);
            Assert.Equal(new uint[] { 24, 1 }, fw247.Region240);
            Assert.Equal(new uint[] { 0, 0 }, fw247.Region084);
        }

        /// <summary>
        /// One map per loader gives the addresses and lengths that the loaders' comments state.
        /// </summary>
        [Fact]
        public void EachLoaderLaysOutItsMapAsItsCommentsState()
        {
            // Firmware 1: variant 0 or 1 shortens Region142 to 21..29 and widens Region097 to
            // 30..31; both layouts end at 31. Region333 covers 88 to 125, Region315 follows.
            FirmwareProfile fw1Narrow = Load(1, 0, 1);
            Assert.Equal(new uint[] { 21, 9 }, fw1Narrow.Region142);
            Assert.Equal(new uint[] { 30, 2 }, fw1Narrow.Region097);
            FirmwareProfile fw1 = Load(1, 0);
            Assert.Equal(new uint[] { 21, 10 }, fw1.Region142);
            Assert.Equal(new uint[] { 31, 1 }, fw1.Region097);
            Assert.Equal(126u, fw1.Region333[0] + fw1.Region333[1]);
            Assert.Equal(126u, fw1.Region315[0]);

            // Firmware 2: Region333 starts at 90 and still ends at 125.
            FirmwareProfile fw2 = Load(2, 0);
            Assert.Equal(new uint[] { 90, 36 }, fw2.Region333);

            // Firmware 3: Region050 is 36 bytes (131 to 166).
            Assert.Equal(new uint[] { 131, 36 }, Load(3, 1).Region050);

            // Firmware 5: Region313 and Region314 are the bytes of Region045; the alert groups
            // start at 57 and repeat every 4 bytes; Region295 ends where Region064 starts; the
            // 242-byte Region046 ends at 443 and the next entry is at 446.
            FirmwareProfile fw5 = Load(5, 2);
            Assert.Equal(new uint[] { 14, 2 }, fw5.Region045);
            Assert.Equal(new uint[] { 14, 1 }, fw5.Region313);
            Assert.Equal(new uint[] { 15, 1 }, fw5.Region314);
            Assert.Equal(new uint[] { 57, 1 }, fw5.Region001);
            Assert.Equal(new uint[] { 59, 2 }, fw5.Region003);
            Assert.Equal(new uint[] { 61, 1 }, fw5.Region005);
            Assert.Equal(new uint[] { 0, 0 }, fw5.Region004);
            Assert.Equal(new uint[] { 176, 12 }, fw5.Region295);
            Assert.Equal(188u, fw5.Region064[0]);
            Assert.Equal(new uint[] { 202, 242 }, fw5.Region046);
            Assert.Equal(446u, fw5.Region300[0]);

            // Firmware 9 and 10 share a map: Region282 at 448, Region050 454 to 505, Region063 at
            // 509, Region046 522 to 763 and Region300 at 766.
            FirmwareProfile fw9 = Load(9, 0);
            FirmwareProfile fw10 = Load(10, 0);
            Assert.Equal(new uint[] { 448, 2 }, fw9.Region282);
            Assert.Equal(new uint[] { 454, 52 }, fw9.Region050);
            Assert.Equal(509u, fw9.Region063[0]);
            Assert.Equal(new uint[] { 522, 242 }, fw10.Region046);
            Assert.Equal(766u, fw10.Region300[0]);

            // Firmware 11: Region263 and Region114 grow to 4 bytes; Region185 and Region186 are
            // set twice and keep the later 7352 and 7354.
            FirmwareProfile fw11 = Load(11, 0);
            Assert.Equal(4u, fw11.Region263[1]);
            Assert.Equal(4u, fw11.Region114[1]);
            Assert.Equal(7352u, fw11.Region185[0]);
            Assert.Equal(7354u, fw11.Region186[0]);

            // Extended map: below level 5 the groups are 1 + 1 + 2 bytes and Region017 stays
            // unset; from level 5 they are 1 + 2 + 2 bytes. Region154 is 4 bytes only for level
            // 12. Region240 starts at AlertSettingsMapper.HeaderLength.
            FirmwareProfile low = Load(6, 2);
            Assert.Equal(new uint[] { 258, 1 }, low.Region002);
            Assert.Equal(259u, low.Region003[0]);
            Assert.Equal(new uint[] { 0, 0 }, low.Region017);
            FirmwareProfile high = Load(6, 6);
            Assert.Equal(new uint[] { 258, 2 }, high.Region002);
            Assert.Equal(260u, high.Region003[0]);
            Assert.Equal(277u, high.Region017[0]);
            Assert.Equal(new uint[] { 0, 2 }, Load(7, 0).Region154);
            FirmwareProfile fw12 = Load(12, 0);
            Assert.Equal(new uint[] { 0, 4 }, fw12.Region154);
            Assert.Equal(AlertSettingsMapper.HeaderLength, fw12.Region240[0]);
            Assert.Equal(476u, fw12.Region333[0] + fw12.Region333[1]);
            Assert.Equal(476u, fw12.Region081[0]);
            Assert.Equal(new uint[] { 2352, 2 }, fw12.Region178);
            Assert.Equal(2354u, fw12.Region180[0]);
            Assert.Equal(2595u, fw12.Region338[0] + fw12.Region338[1]);
            Assert.Equal(new uint[] { 1249, 1 }, Load(8, 0).Region023);

            // Firmware 4: Region056 at 8; groups of 1 + 2 + 2 + 2 bytes from 162 with Region004
            // between delay and threshold.
            FirmwareProfile fw4 = Load(4, 0);
            Assert.Equal(8u, fw4.Region056[0]);
            Assert.Equal(new uint[] { 165, 2 }, fw4.Region004);
            Assert.Equal(167u, fw4.Region003[0]);
            Assert.Equal(169u, fw4.Region005[0]);
        }

        /// <summary>
        /// DraveFenHandle's entries give the bytes its callers read: the record size and log start
        /// for the buffer pointer, the 5-byte serial, the product-ID blocks of ReadDevice and the
        /// file loader, and the data-flags byte inside the 6-byte status read.
        /// </summary>
        [Fact]
        public void DraveFenHandleEntriesGiveTheBytesItsCallersRead()
        {
            // Firmware 1: 2-byte records after a 192-byte configuration; the 6-byte block read
            // from 70 holds the product nibble, the format byte at +2 (the one the file loader
            // passes back as variant) and the data flags at +3.
            FirmwareProfile fw1 = Load(1, 0);
            Assert.Equal(new uint[] { 192, 2 }, fw1.LogLayout);
            Assert.Equal(fw1.LogLayout[0], fw1.MemorySize[0]);
            Assert.Equal(new uint[] { 16, 5 }, fw1.SerialReport);
            Assert.Equal(fw1.SerialReport, fw1.AddressSize);
            Assert.Equal(70u, fw1.IdentityReport[0]);
            Assert.Equal(fw1.IdentityReport[0] + 2, fw1.fp_BootCode_appRun[0]);
            Assert.Equal(fw1.fp_BootCode_appRun, fw1.cFormatVersion);
            Assert.Equal(fw1.IdentityReport, fw1.StatusLocation);
            Assert.InRange(fw1.FlagsLocation[0] - fw1.StatusLocation[0], 0u, 5u);
            Assert.Equal(fw1.IdentityReport, fw1.fp_ExtendedProductID);
            Assert.Equal(fw1.IdentityReport, fw1.InformationSection);

            // Firmware 2 has no primary block: the fallback at 70 is used and its byte 4 is the
            // data-flags byte; 4-byte records for the two channels.
            FirmwareProfile fw2 = Load(2, 0);
            Assert.Equal(new uint[] { 0, 0 }, fw2.StatusLocation);
            Assert.Equal(70u, fw2.FallbackStatusLocation[0]);
            Assert.Equal(4u, fw2.FlagsLocation[0] - fw2.FallbackStatusLocation[0]);
            Assert.Equal(4u, fw2.LogLayout[1]);

            // Firmware 9: a 1-byte product ID read as byte 0 of the 6-byte product report, the
            // same byte the file loader takes when its length is 1; no log layout of its own.
            FirmwareProfile fw9 = Load(9, 0);
            Assert.Equal(new uint[] { 800, 1 }, fw9.ProductReport);
            Assert.Equal(fw9.ProductReport, fw9.fp_ProductID);
            Assert.Equal(fw9.ProductReport, fw9.LPAddr);
            Assert.Equal(new uint[] { 16, 5 }, fw9.SerialReport);
            Assert.Equal(new uint[] { 0, 0 }, fw9.LogLayout);

            // Extended map: the 15 bytes read from the configuration report carry the 2-byte
            // product ID at bytes 11 and 12; firmware 12 reads it at bytes 1 and 2 of its
            // extended section; the data flags are one byte read on their own.
            FirmwareProfile fw8 = Load(8, 0);
            Assert.Equal(fw8.ConfigReport[0] + 11, fw8.fp_ProductID[0]);
            Assert.Equal(2u, fw8.fp_ProductID[1]);
            Assert.Equal(1u, fw8.FlagsLocation[1]);
            Assert.Equal(1240u, fw8.ExtendedLayout[0]);
            FirmwareProfile fw12 = Load(12, 0);
            Assert.Equal(fw12.ExtendedInfoSection[0] + 1, fw12.fp_ProductID[0]);
            Assert.Equal(fw12.ConfigReport, fw12.ChannelInfoSection);
        }
    }
}
