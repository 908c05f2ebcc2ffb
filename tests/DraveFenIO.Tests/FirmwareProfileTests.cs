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

        /// <summary>
        /// For the logger, USRIC, HAXO and extended-map classes, the named entries give the
        /// addresses and sizes that their callers read and write.
        /// </summary>
        [Fact]
        public void LoggerUsricHaxoAndAlertEntriesGiveTheFieldsTheirCallersUse()
        {
            // Firmware 5: alarm groups of 1-byte control, 1-byte delay and a 2-byte threshold
            // word; clock second, minute and hour in a row; the forced read takes 16 bytes from
            // a config block at 16; the format upgrade clears a 6-byte password; each CRC sits
            // next to the block it covers.
            FirmwareProfile fw5 = Load(5, 0);
            Assert.Equal(new uint[] { 57, 1 }, fw5.Alarm1Control);
            Assert.Equal(new uint[] { 58, 1 }, fw5.Alarm1Delay);
            Assert.Equal(new uint[] { 63, 2 }, fw5.Alarm2Threshold);
            Assert.Equal(fw5.Date_Time[0] + 1, fw5.ClockMinute[0]);
            Assert.Equal(fw5.Date_Time[0] + 2, fw5.ClockHour[0]);
            Assert.Equal(16u, fw5.ConfigStart[0]);
            Assert.Equal(32u, fw5.ConfigEnd[0] + fw5.ConfigEnd[1]);
            Assert.Equal(6u, fw5.Password[1]);
            Assert.Equal(fw5.CRC[0] + fw5.CRC[1], fw5.LayoutStart[0]);
            Assert.Equal(fw5.ConversionPointsRegister[0] + fw5.ConversionPointsRegister[1] + 2, fw5.PasswordCRC[0]);
            Assert.Equal(fw5.CalPointsRegister[0] - 1, fw5.CalPointCountRegister[0]);

            // Firmware 9 keeps its alarm slots elsewhere: 1-byte control, word delay and word
            // threshold; its info block ends at 32.
            FirmwareProfile fw9 = Load(9, 0);
            Assert.Equal(new uint[] { 790, 1 }, fw9.Alarm1Control);
            Assert.Equal(new uint[] { 776, 2 }, fw9.Alarm1Delay);
            Assert.Equal(new uint[] { 774, 2 }, fw9.Alarm1Threshold);
            Assert.Equal(32u, fw9.InfoBlock[0] + fw9.InfoBlock[1]);

            // Firmware 4: 2-byte readings after a 64-byte header, status at header byte 0, 46
            // bytes of user info, the raw ADC word between delay and threshold, and the button
            // byte inside the block whose checksum is rewritten after it changes.
            FirmwareProfile fw4 = Load(4, 0);
            Assert.Equal(new uint[] { 64, 2 }, fw4.ReadingLayout);
            Assert.Equal(0u, fw4.StatusRegister[0]);
            Assert.Equal(46u, fw4.UserInfoRegister[1]);
            Assert.Equal(new uint[] { 165, 2 }, fw4.AlertRaw1Register);
            Assert.Equal(new uint[] { 167, 2 }, fw4.AlertThreshold1Register);
            Assert.InRange(fw4.ButtonPushRegister[0], 64u, fw4.ConfigChecksumRegister[0] - 1);

            // Extended map: two alerts with 1-byte delays below level 5, six alerts with 2-byte
            // delays from level 5; status bits at byte 8.
            FirmwareProfile fw6 = Load(6, 2);
            Assert.Equal(0u, fw6.AlertControlAddress5[0]);
            Assert.Equal(1u, fw6.AlertDelayAddress0[1]);
            FirmwareProfile fw7 = Load(7, 0);
            Assert.NotEqual(0u, fw7.AlertControlAddr6[0]);
            Assert.Equal(2u, fw7.AlertDelayAddr1[1]);
            Assert.Equal(8u, fw7.MiscSettingAddr[0]);

            // Firmware 2: correction count, install key, then five 3-byte points.
            FirmwareProfile fw2 = Load(2, 0);
            Assert.Equal(fw2.TempCalStart[0], fw2.LegacyCorrectionRegister[0]);
            Assert.Equal(fw2.TempCalStart[0] + 1, fw2.CalKeyAddress[0]);
            Assert.Equal(new uint[] { fw2.TempCalStart[0] + 2, 15 }, fw2.CalPoints);
        }

        /// <summary>
        /// For the reader base, the firmware 3 sensor loggers, the TIC readers (firmware 9 and
        /// 11) and the extended-map classes, the named entries give the fields and the image
        /// layout that their callers read, check and rebuild.
        /// </summary>
        [Fact]
        public void ReaderTicSensorAndMapperEntriesGiveTheLayoutsTheirCallersRead()
        {
            // Reader base, firmware 1: the 4-byte clock and 3-byte prestart end of the indicator
            // block with the status byte after it.
            FirmwareProfile fw1 = Load(1, 0);
            Assert.Equal(new uint[] { 16, 4 }, fw1.ClockRange);
            Assert.Equal(fw1.ClockRange[0] + 4, fw1.PrestartEndRange[0]);
            Assert.Equal(3u, fw1.PrestartEndRange[1]);
            Assert.Equal(25u, fw1.ControlRegister[0]);

            // Firmware 3: the start CRC follows the config checksum and covers a 2-byte block
            // plus the run up to the log; the config segment 57 to 63 ends at that block.
            FirmwareProfile fw3 = Load(3, 0);
            Assert.Equal(new uint[] { 126, 2 }, fw3.Checksum);
            Assert.Equal(fw3.Checksum[0] + 2, fw3.StartCrc[0]);
            Assert.Equal(fw3.StartCrc[0] + 2, fw3.ReadingsStart[0]);
            Assert.Equal(192u, fw3.ReadingsEnd[0] + fw3.ReadingsEnd[1]);
            Assert.Equal(new uint[] { 57, 1 }, fw3.AlertControlByte);
            Assert.Equal(64u, fw3.StartCommandBlock[0]);
            Assert.InRange(fw3.BatteryCapacityStored[0], fw3.ReadingsStart[0], 191u);

            // Firmware 9: the register block copied into the image ends where the zero fill
            // starts; the setup checksum follows its block; 1-byte delay and interval open the
            // config run; fourth alarm slot and 20-byte day records.
            FirmwareProfile fw9 = Load(9, 0);
            Assert.Equal(fw9.DataBlockStart[0] + fw9.RegisterBlock[0] + fw9.RegisterBlock[1], fw9.DataBlockEnd[0]);
            Assert.Equal(new uint[] { 766, 2 }, fw9.SetupChecksum);
            Assert.Equal(new uint[] { 768, 1 }, fw9.StartDelayAddress);
            Assert.Equal(new uint[] { 769, 1 }, fw9.LogIntervalAddress);
            Assert.Equal(new uint[] { 793, 1 }, fw9.Alarm4Control);
            Assert.Equal(new uint[] { 786, 2 }, fw9.Alarm4Threshold);
            Assert.Equal(new uint[] { 1024, 20 }, fw9.DayStatsBlock);
            // The 1-byte service register, then the 4-byte block after it (firmware 9 and 11).
            Assert.Equal(new uint[] { 297, 1 }, fw9.ServiceAddress);
            Assert.Equal(new uint[] { 312, 4 }, fw9.Region236);

            // Firmware 11: the rebuilt image lines up with the device map: register copy, 1096
            // day records up to the trip area, 270 readings per area, the saved count in bytes 4
            // and 5 of the datalog pointer block, and the start range right after its checksum.
            FirmwareProfile fw11 = Load(11, 0);
            Assert.Equal(fw11.DataBufferAddress[0] + fw11.ConfigBlockAddress[0] + fw11.ConfigBlockAddress[1], fw11.DebuffAddress[0]);
            Assert.Equal(fw11.UpperTriggerTimeAddress[0], fw11.DayStatsAddress[0] + 1096 * fw11.DayStatsAddress[1]);
            Assert.Equal(fw11.ReadingsAreaAddress[0], fw11.InitialReadingsAddress[0] + 270 * fw11.InitialReadingsAddress[1]);
            Assert.Equal(fw11.DatalogPointerAddress[0], fw11.SavedReadingsAddress[0] + 270 * fw11.SavedReadingsAddress[1]);
            Assert.Equal(fw11.DatalogPointerAddress[0] + 4, fw11.SavedCountAddress[0]);
            Assert.Equal(fw11.ChecksumAddress[0] + 2, fw11.StartCommandAddress[0]);
            Assert.Equal(new uint[] { 512, 1 }, fw11.StartDelayAddress);
            Assert.Equal(2u, fw11.Alert1ControlAddress[1]);
            Assert.Equal(new uint[] { 297, 1 }, fw11.ServiceAddress);
            Assert.Equal(new uint[] { 322, 4 }, fw11.Region236);

            // Firmware 5 keeps the start CRC at the start command address.
            FirmwareProfile fw5 = Load(5, 0);
            Assert.Equal(new uint[] { 128, 2 }, fw5.StartCommandAddress);

            // Extended map: six raw limits A to F are the group thresholds, the clock report is
            // the 6-byte register clock, and the SSID slots follow the count byte.
            FirmwareProfile fw8 = Load(8, 0);
            Assert.Equal(new uint[] { 260, 2 }, fw8.cEA_LowerAlarmLimit);
            Assert.Equal(new uint[] { 285, 2 }, fw8.cEF_ErrorAlarmLimit);
            Assert.Equal(256u, fw8.cAlarmBlockStart[0]);
            Assert.Equal(new uint[] { 0, 6 }, fw8.ReportClock_OutEndPoint);
            Assert.Equal(fw8.WpaCountRange[0] + 1, fw8.SsidRange[0]);
            Assert.Equal(32u, fw8.WpaPskRange[1]);
        }

        /// <summary>
        /// A field that one class or name writes and another reads back lands on the same
        /// region: start delay and start mode of firmware 4, the format byte, the calibration
        /// checksums and date, the hold-off byte, the interval byte, the stop and start bytes.
        /// </summary>
        [Fact]
        public void FieldsWrittenUnderOneNameAreReadBackUnderTheOther()
        {
            // Firmware 4: UsricDevice writes the start delay and the start status, and the mapper
            // reads them back as StartDelayRange and StartModeRange; the two do not overlap.
            FirmwareProfile fw4 = Load(4, 0);
            Assert.Equal(fw4.StartDelayRegister, fw4.StartDelayRange);
            Assert.Equal(fw4.StartStatusRegister, fw4.StartModeRange);
            Assert.NotEqual(fw4.StartDelayRange[0], fw4.StartModeRange[0]);

            // The format byte that LoggerDevice (firmware 5) and HaxoLoggerDevice (firmware 2)
            // write is the one the reader takes as FormatVersion, inside the checked 57 to 125.
            FirmwareProfile fw5 = Load(5, 0);
            Assert.Equal(fw5.FormatVersionOffset, fw5.PasswordInfoControl);
            Assert.InRange(fw5.PasswordInfoControl[0], 57u, 125u);
            FirmwareProfile fw2 = Load(2, 0);
            Assert.Equal(fw2.FormatVersionOffset, fw2.FormatVersionAddress);
            Assert.InRange(fw2.FormatVersionAddress[0], 57u, 125u);

            // Firmware 5 stops by clearing the byte the start gives its code.
            Assert.Equal(fw5.LogMessageAddress, fw5.LoggingControlAddress);
            Assert.Equal(fw5.ControlRegister, fw5.LoggingFlagAddress);

            // Extended map: the calibration writer's checksums and date are where the mapper
            // checks and reads them; the hold-off byte written on configure is the one read back;
            // the interval byte whose top bit is cleared is the interval that configure writes.
            FirmwareProfile fw8 = Load(8, 0);
            Assert.Equal(fw8.CalCheckRegister, fw8.PasswordChecksum);
            Assert.Equal(fw8.ConversionCheckRegister, fw8.UserInfoChecksum);
            Assert.Equal(fw8.CalDateRegister, fw8.cCalibratedOn);
            Assert.Equal(fw8.CalDateRegister, fw8.CalDate);
            Assert.Same(fw8.HoldoffAddress, fw8.Report18_OutEndPoint);
            Assert.Equal(fw8.ReportC_OutEndPoint, fw8.Report8_InEndPoint);
            Assert.Equal(fw8.StartDateRange, fw8.StartTimeAddress);

            // Firmware 1: the log header keys are the same pair under both names, inside the
            // nine bytes that the start clears from StartTimeAddress.
            FirmwareProfile fw1 = Load(1, 0);
            Assert.Equal(fw1.StartKeyOffset, fw1.ChecksumRegisterA);
            Assert.Equal(fw1.StopKeyOffset, fw1.ChecksumRegisterB);
            Assert.InRange(fw1.StopKeyOffset[0], fw1.StartTimeAddress[0] + 4, fw1.StartTimeAddress[0] + 8);
            Assert.InRange(fw1.StartKeyOffset[0], fw1.StartTimeAddress[0] + 4, fw1.StartTimeAddress[0] + 8);
        }
    }
}
