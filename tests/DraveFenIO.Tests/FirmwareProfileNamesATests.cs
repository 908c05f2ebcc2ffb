using Devices;
using Xunit;

namespace DraveFenIO.Tests
{
    public class FirmwareProfileNamesATests
    {
        private static FirmwareProfile Load(byte firmware, byte revision)
        {
            bool supported = false;
            FirmwareProfile profile = new FirmwareProfile(firmware, revision, ref supported);
            Assert.True(supported);
            return profile;
        }

        /// <summary>
        /// For each generation that the logger, USRIC, HAXO and extended-map classes serve, the
        /// named entries give the addresses and sizes that their callers read and write.
        /// </summary>
        [Fact]
        public void NamedEntriesGiveTheFieldsTheirCallersUse()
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
            // delays from level 5; status bits at byte 8; 4-byte readings for firmware 12.
            FirmwareProfile fw6 = Load(6, 2);
            Assert.Equal(0u, fw6.AlertControlAddress5[0]);
            Assert.Equal(1u, fw6.AlertDelayAddress0[1]);
            FirmwareProfile fw7 = Load(7, 0);
            Assert.NotEqual(0u, fw7.AlertControlAddr6[0]);
            Assert.Equal(2u, fw7.AlertDelayAddr1[1]);
            Assert.Equal(8u, fw7.MiscSettingAddr[0]);
            Assert.Equal(4u, Load(12, 0).ReadingLayout[1]);

            // Firmware 2: correction count, install key, then five 3-byte points; 4-byte
            // temperature and humidity readings.
            FirmwareProfile fw2 = Load(2, 0);
            Assert.Equal(fw2.TempCalStart[0], fw2.LegacyCorrectionRegister[0]);
            Assert.Equal(fw2.TempCalStart[0] + 1, fw2.CalKeyAddress[0]);
            Assert.Equal(new uint[] { fw2.TempCalStart[0] + 2, 15 }, fw2.CalPoints);
            Assert.Equal(4u, fw2.ReadingLayout[1]);
        }
    }
}
