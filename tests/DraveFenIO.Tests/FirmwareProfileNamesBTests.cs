using Devices;
using Xunit;

namespace DraveFenIO.Tests
{
    public class FirmwareProfileNamesBTests
    {
        private static FirmwareProfile Load(byte firmware, byte revision)
        {
            bool supported = false;
            FirmwareProfile profile = new FirmwareProfile(firmware, revision, ref supported);
            Assert.True(supported);
            return profile;
        }

        /// <summary>
        /// For the reader base, the firmware 3 sensor loggers, the TIC readers (firmware 9 and
        /// 11) and the extended-map classes, the named entries give the fields and the image
        /// layout that their callers read, check and rebuild.
        /// </summary>
        [Fact]
        public void NamedEntriesGiveTheLayoutsTheirCallersRead()
        {
            // Reader base, firmware 1: 5-byte serial, the 4-byte clock and 3-byte prestart end of
            // the indicator block with the status byte after it, the log start after the config.
            FirmwareProfile fw1 = Load(1, 0);
            Assert.Equal(new uint[] { 16, 5 }, fw1.SerialNumberRange);
            Assert.Equal(new uint[] { 16, 4 }, fw1.ClockRange);
            Assert.Equal(fw1.ClockRange[0] + 4, fw1.PrestartEndRange[0]);
            Assert.Equal(3u, fw1.PrestartEndRange[1]);
            Assert.Equal(25u, fw1.ControlRegister[0]);
            Assert.Equal(192u, fw1.LogSizeInfo[0]);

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
    }
}
