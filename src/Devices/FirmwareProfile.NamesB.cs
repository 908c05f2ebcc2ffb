namespace Devices
{
    partial class FirmwareProfile
    {
        // CalibrationReaderBase.ReadLogData serves firmware 1, 2, 3, 5, 9, 10 and 11 (the
        // AlertSettingsMapper classes override it). Header run (DataBuffer) of firmware 1 to 5: the
        // indicator block that WriteDeviceHeader writes (4-byte clock at 16, 3-byte start at 20,
        // two bytes) is followed by the status byte at 25; the prestart wait reads clock bytes 17
        // to 19 against the 3-byte end. Firmware 9 to 11 keep elapsed minutes at register 2 (4
        // bytes).
        internal uint[] ClockRange { get { return this.Region245; } }
        internal uint[] PrestartEndRange { get { return this.Region244; } }
        internal uint[] ControlRegister { get { return this.Region223; } }
        internal uint[] ElapsedMinutesRange { get { return this.Region237; } }
        // Fields every map sets: 5-byte serial at 16 (the 4 + 1 byte split), channel info from 21,
        // channel id at 31; password and user info (6 and 38 bytes for firmware 1 to 11). Start
        // delay and log interval are the two fields the firmware 9 config checksum starts with (1
        // byte each at 768 and 769, 2 bytes elsewhere).
        internal uint[] SerialNumberRange { get { return this.Region199; } }
        internal uint[] ChannelInfoRange { get { return this.Region142; } }
        internal uint[] ChannelIdOffset { get { return this.Region097; } }
        internal uint[] PasswordRange { get { return this.Region198; } }
        internal uint[] UserInfoRange { get { return this.Region333; } }
        internal uint[] StartDelayRange { get { return this.Region276; } }
        internal uint[] LogIntervalRange { get { return this.Region156; } }
        internal uint[] ReadingsConfigRange { get { return this.Region306; } }
        // Alert control byte at 57 (firmware 1 to 3). The 6-byte identity block from 70 (firmware
        // 1): format byte 2, data flags byte 3, signed quarter-hour time zone byte 4 (firmware
        // below 9 only), code page byte 5. Region313 and Region314 are the byte views of the
        // firmware 5 DA control word Region045 (as WriteConfiguration writes them); Region094 is
        // the third DA control byte of the extended map (firmware 8).
        internal uint[] AlertControlOffset { get { return this.Region055; } }
        internal uint[] DataFlagsOffset { get { return this.Region085; } }
        internal uint[] TimeZoneOffset { get { return this.Region299; } }
        internal uint[] CodePageOffset { get { return this.Region183; } }
        internal uint[] FormatVersionOffset { get { return this.Region101; } }
        internal uint[] DaControlHighOffset { get { return this.Region313; } }
        internal uint[] DaControlLowOffset { get { return this.Region314; } }
        internal uint[] DaControlExtOffset { get { return this.Region094; } }
        // Start counting: the max-starts byte at 67 (order only) and the 2-byte start count of the
        // status fields that firmware 1 to 5 keep at 41 to 56 in the firmware 4 header order (18
        // there, inside the 57 header bytes the firmware 4 path reads it from); the base of the
        // count is not matched to a region. FinishTimeRange is the 4-byte seconds at 45.
        internal uint[] MaxStartsOffset { get { return this.Region317; } }
        internal uint[] StartCountRange { get { return this.Region307; } }
        internal readonly uint[] StartBaseRange = new uint[2];
        internal uint[] FinishTimeRange { get { return this.Region143; } }
        // Log sizes: Region154 = {log start, reading size} for the maps with a log; firmware 9 to
        // 11 have none, and their fallback size is the image up to the day statistics (Region090),
        // so the header-only read ends where EncodeRequest stops.
        internal uint[] LogSizeInfo { get { return this.Region154; } }
        internal uint[] RadioLogSize { get { return this.Region090; } }
        // Firmware 9 to 11 only: the duration limit byte (capped 20 / 45 / 255), absent below 9 so
        // DurationLimitOffset is 0 there; logged minutes in the data block copy (2 bytes for
        // firmware 9, 4 for 11); modem state (register 0 copy at 128) and profile number (order
        // only).
        internal uint[] RadioDurationOffset { get { return this.Region216; } }
        internal uint[] DurationLimitOffset { get { return this.Region216; } }
        internal uint[] LoggedMinutesRange { get { return this.Region263; } }
        internal uint[] ModemStateOffset { get { return this.Region277; } }
        internal uint[] TicProfileRange { get { return this.Region217; } }
        // TicDevice (firmware 9 and 10). EncodeRequest places the register block (0 to 7) at 128
        // and zero-fills from 136; the block from the header checksum at 448 runs to the config
        // checksum, then the 20-byte day records from 1024.
        internal uint[] RegisterBlock { get { return this.Region238; } }
        internal uint[] DataBlockStart { get { return this.Region277; } }
        internal uint[] DataBlockEnd { get { return this.Region109; } }
        internal uint[] HeaderChecksum { get { return this.Region282; } }
        internal uint[] DayStatsBlock { get { return this.Region090; } }
        // Checksummed blocks after the header checksum: header 450 to 511, setup 512 to 765 with
        // its checksum at 766 (the same two blocks that the extended map checks at 638 and 894).
        internal uint[] HeaderBlock { get { return this.Region048; } }
        internal uint[] SetupBlock { get { return this.Region288; } }
        internal uint[] SetupChecksum { get { return this.Region300; } }
        // Config run from 768: start delay and log interval in minutes (1 byte each), four alarm
        // slots as 2-byte threshold and delay pairs from 774 and 1-byte controls from 790 (group
        // order control, delay, threshold = Region162 to 164 and Region168 to 170), DA flag bytes
        // 796 and 797, duration limit 800. Sensor limits are the conversion table max and min.
        internal uint[] StartDelayAddress { get { return this.Region276; } }
        internal uint[] LogIntervalAddress { get { return this.Region156; } }
        internal uint[] Alarm3Control { get { return this.Region162; } }
        internal uint[] Alarm3Delay { get { return this.Region163; } }
        internal uint[] Alarm3Threshold { get { return this.Region164; } }
        internal uint[] Alarm4Control { get { return this.Region168; } }
        internal uint[] Alarm4Delay { get { return this.Region169; } }
        internal uint[] Alarm4Threshold { get { return this.Region170; } }
        internal uint[] DaFlags1Address { get { return this.Region093; } }
        internal uint[] DaFlags2Address { get { return this.Region094; } }
        internal uint[] DurationLimitAddress { get { return this.Region216; } }
        internal uint[] UpperLimitAddress { get { return this.Region070; } }
        internal uint[] LowerLimitAddress { get { return this.Region278; } }
        internal uint[] RunTimeAddress { get { return this.Region263; } }
        internal uint[] ProfileNumberAddress { get { return this.Region217; } }
        // Command register (stop = 6; the only region firmware 247 sets, at 24 like the extended
        // map's) and the service byte after it (order only).
        internal uint[] CommandAddress { get { return this.Region240; } }
        internal uint[] ServiceAddress { get { return this.Region222; } }
        // TicDevice2 (firmware 11). Info block 0 to 33 is read first; the 10-byte register block
        // goes to 128 and zeros run from 138 to the checksum at 448; the user record is read to the
        // word at 638 that follows the config run (ReadResponse covers 512 to 637).
        internal uint[] HeaderAddress { get { return this.Region059; } }
        internal uint[] ConfigBlockAddress { get { return this.Region238; } }
        internal uint[] DataBufferAddress { get { return this.Region277; } }
        internal uint[] DebuffAddress { get { return this.Region109; } }
        internal uint[] ChecksumAddress { get { return this.Region282; } }
        internal uint[] UserRecordAddress { get { return this.Region315; } }
        // Two alerts as 2-byte control, delay, threshold groups (Region111 to 113 upper, Region162
        // to 164 lower); minutes since logging start and logged minutes at 130 and 134.
        internal uint[] Alert1ControlAddress { get { return this.Region111; } }
        internal uint[] Alert1DelayAddress { get { return this.Region112; } }
        internal uint[] UpperAlertAddress { get { return this.Region113; } }
        internal uint[] Alert2ControlAddress { get { return this.Region162; } }
        internal uint[] Alert2DelayAddress { get { return this.Region163; } }
        internal uint[] LowerAlertAddress { get { return this.Region164; } }
        internal uint[] LoggingStartAddress { get { return this.Region260; } }
        internal uint[] LoggingTimeAddress { get { return this.Region263; } }
        // Day records of 6 bytes from 768; up to 1096 of them end at 7344, where the trip area
        // starts: two 4-byte trigger times, trip max and min words, 270 2-byte initial readings
        // from 7356 (ending 7896), the readings-area pointer and its count, 270 saved readings from
        // 7902 (ending 8442), and the datalog pointer with the saved count in bytes 4 and 5.
        internal uint[] DayStatsAddress { get { return this.Region090; } }
        internal uint[] UpperTriggerTimeAddress { get { return this.Region322; } }
        internal uint[] LowerTriggerTimeAddress { get { return this.Region172; } }
        internal uint[] TripMaxTempAddress { get { return this.Region185; } }
        internal uint[] TripMinTempAddress { get { return this.Region186; } }
        internal uint[] InitialReadingsAddress { get { return this.Region151; } }
        internal uint[] ReadingsAreaAddress { get { return this.Region286; } }
        internal uint[] InitialCountAddress { get { return this.Region284; } }
        internal uint[] SavedReadingsAddress { get { return this.Region152; } }
        internal uint[] DatalogPointerAddress { get { return this.Region287; } }
        internal uint[] SavedCountAddress { get { return this.Region285; } }
        internal uint[] StopAddress { get { return this.Region240; } }
        // SensorLoggerBase (firmware 3). Start CRC at 128 covers the 2-byte block at 64 and 130 to
        // 191; the config checksum at 126 covers 57 to 63 (alert control, two delays, ADC limits)
        // and 66 to 125 (temperature limits at 84 and 86) besides the battery and date segments.
        // The stored battery baseline sits inside the start CRC block (189), as the caller says.
        internal uint[] StartCrc { get { return this.Region282; } }
        internal uint[] StartCommandBlock { get { return this.Region048; } }
        internal uint[] ReadingsStart { get { return this.Region192; } }
        internal uint[] ReadingsEnd { get { return this.Region076; } }
        internal uint[] AlertControlByte { get { return this.Region055; } }
        internal uint[] ConsecutiveDelay { get { return this.Region053; } }
        internal uint[] NonConsecutiveDelay { get { return this.Region052; } }
        internal uint[] UpperAlertAdc { get { return this.Region324; } }
        internal uint[] LowerAlertAdc { get { return this.Region174; } }
        internal uint[] UpperAlertTemp { get { return this.Region323; } }
        internal uint[] LowerAlertTemp { get { return this.Region173; } }
        internal uint[] ChecksumBlock { get { return this.Region316; } }
        internal uint[] Checksum { get { return this.Region315; } }
        internal uint[] BatteryCapacityStored { get { return this.Region063; } }
        // Header registers: the feature byte at 31 that the switch-on write sets to 128, and the
        // command run 204 to 207 (4 bytes read back).
        internal uint[] FeatureFlags { get { return this.Region235; } }
        internal uint[] CommandRegister { get { return this.Region240; } }
        internal uint[] PrepareRegister { get { return this.Region231; } }
        // Order only: battery byte at 9 (its own segment up to byte 10), install date word at 12
        // with its segment up to 35, base date word 76, start offset (4-byte seconds) 49, the lease
        // = the start limit byte 67 and the extension byte before it, the bytes 70 and 71 before
        // the format byte for pad and alert format.
        internal uint[] BatteryCapacity { get { return this.Region065; } }
        internal uint[] BatteryBlockEnd { get { return this.Region084; } }
        internal uint[] InstalledDate { get { return this.Region056; } }
        internal uint[] InstalledBlockEnd { get { return this.Region149; } }
        internal uint[] BaseDate { get { return this.Region275; } }
        internal uint[] StartOffset { get { return this.Region274; } }
        internal uint[] LeaseStarts { get { return this.Region317; } }
        internal uint[] LeaseExtension { get { return this.Region316; } }
        internal uint[] AlertFormat { get { return this.Region145; } }
        internal uint[] PadConfig { get { return this.Region083; } }
        // WifiDeviceConfig (firmware 8, extended map): the 48-byte text blocks from 2304 with the
        // 2-byte port between the first two, the 50-byte path, the checksum word at 2548, the count
        // byte right before the SSID slots (33-byte SSID, 32-byte PSK) from 2562. The map sets no
        // region for the numeric network fields.
        internal uint[] ServerUrlRange { get { return this.Region179; } }
        internal uint[] ServerPortRange { get { return this.Region178; } }
        internal uint[] ServerUserNameRange { get { return this.Region180; } }
        internal uint[] ServerPasswordRange { get { return this.Region177; } }
        internal uint[] ServerIdRange { get { return this.Region176; } }
        internal uint[] UpdatePathRange { get { return this.Region337; } }
        internal uint[] ChecksumRange { get { return this.Region336; } }
        internal uint[] WpaCountRange { get { return this.Region273; } }
        internal uint[] SsidRange { get { return this.Region338; } }
        internal uint[] WpaPskRange { get { return this.Region340; } }
        // No loader sets a region for the numeric network fields.
        internal readonly uint[] NetworkConfigRange = new uint[2];
        internal readonly uint[] IPAddressRange = new uint[2];
        internal readonly uint[] NetMaskRange = new uint[2];
        internal readonly uint[] GatewayRange = new uint[2];
        internal readonly uint[] PrimaryDnsRange = new uint[2];
        internal readonly uint[] AlternateDnsRange = new uint[2];
        internal readonly uint[] MtuRange = new uint[2];
        internal readonly uint[] AlternateKey1Range = new uint[2];
        internal readonly uint[] AlternateKey2Range = new uint[2];
        internal readonly uint[] AlternateKey3Range = new uint[2];
        internal readonly uint[] AlternateKey4Range = new uint[2];
        internal readonly uint[] DefaultRoundsRange = new uint[2];
        internal readonly uint[] WifiPowerRange = new uint[2];
        internal readonly uint[] ReportIntervalRange = new uint[2];
        internal readonly uint[] ReportIntervalBatteryRange = new uint[2];
        // AlertSettingsMapper.ReadLogData (firmware 4, 6, 7, 8 and 12). DA control bytes as
        // WriteConfiguration writes them; the 6-byte register clock at 0 and wake time at 8; the
        // 6-byte start date at 202; the last block of the 3440-byte image starts at 3072. The
        // start-count offset is not matched to a region.
        internal uint[] FormatVersionRange { get { return this.Region101; } }
        internal uint[] DataFlagsRange { get { return this.Region085; } }
        internal uint[] AlertControlRange { get { return this.Region181; } }
        internal uint[] LControlRange { get { return this.Region144; } }
        internal uint[] ChannelIdRange { get { return this.Region097; } }
        internal uint[] DAControlHighRange { get { return this.Region313; } }
        internal uint[] DAControlLowRange { get { return this.Region314; } }
        internal uint[] DAControlExtRange { get { return this.Region094; } }
        internal uint[] LoggerDateRange { get { return this.Region224; } }
        internal uint[] WakeTimeRange { get { return this.Region236; } }
        internal uint[] StartDateRange { get { return this.Region274; } }
        internal uint[] DownloadTimeRange { get { return this.Region080; } }
        internal uint[] NumReadingsRange { get { return this.Region306; } }
        internal uint[] LogSizeRange { get { return this.Region154; } }
        internal uint[] MaxStartsRange { get { return this.Region317; } }
        internal readonly uint[] StartOffsetRange = new uint[2];
        internal uint[] TimeZoneRange { get { return this.Region299; } }
        internal uint[] PaddingEnd { get { return this.Region049; } }
        // Firmware 4 only: header end (Region197 closes the 34-byte header), clock seconds, start
        // mode and next start (4-byte seconds at 156); the time zone is the same byte (151).
        internal uint[] ExtendedHeaderRange { get { return this.Region197; } }
        internal uint[] LoggerSecondsRange { get { return this.Region143; } }
        internal uint[] StartModeRange { get { return this.Region276; } }
        internal uint[] NextStartRange { get { return this.Region086; } }
        internal uint[] TimeZoneV4Range { get { return this.Region299; } }
        // Six raw 16-bit limits A to F = the thresholds of the six alert groups (A to D only below
        // level 5); the alarm block starts at the level-dependent block at 256. Calibration date
        // word and install key as the calibration header holds them.
        internal uint[] cEA_LowerAlarmLimit { get { return this.Region003; } }
        internal uint[] cEB_AcceptableAlarmLimit { get { return this.Region007; } }
        internal uint[] cEC_NormalAlarmLimit { get { return this.Region011; } }
        internal uint[] cED_AcceptableAlarmLimit { get { return this.Region015; } }
        internal uint[] cEE_HighAlarmLimit { get { return this.Region019; } }
        internal uint[] cEF_ErrorAlarmLimit { get { return this.Region022; } }
        internal uint[] cAlarmBlockStart { get { return this.Region181; } }
        internal uint[] cCalibratedOn { get { return this.Region048; } }
        internal uint[] cCalType { get { return this.Region078; } }
        // Checksummed segments of ReadResponse in address order (order only): 0 to 7, 16 to 31, 48
        // to 70, 80 to 90, 112 to 125 and the shutdown word at 126 (firmware 7, 8, 12), the port
        // run 128 to 187 (legacy: to 2 bytes past 184), 192 to 239, the sensor bytes 240 to 243,
        // the trailer from 1280 to the checksum at 1294; firmware 12 adds the second sensor's alert
        // groups 1248 to 1279.
        internal uint[] cPaperpower_tick { get { return this.Region084; } }
        internal uint[] cCalSoftVersion { get { return this.Region137; } }
        internal uint[] cCalInstalledDay { get { return this.Region199; } }
        internal uint[] cCalOptions { get { return this.Region216; } }
        internal uint[] cAbsoluteWakeTime { get { return this.Region068; } }
        internal uint[] cRelativeWakeTime { get { return this.Region080; } }
        internal uint[] cDetailedStatus { get { return this.Region332; } }
        internal uint[] cTripleMAdcCalC { get { return this.Region327; } }
        internal uint[] cUserConfigStart { get { return this.Region271; } }
        internal uint[] cUserConfigEnd { get { return this.Region106; } }
        internal uint[] cDeviceShutdown { get { return this.Region106; } }
        internal uint[] cCalChecksumPort { get { return this.Region214; } }
        internal uint[] cPortConfigEnd { get { return this.Region208; } }
        internal uint[] cLegacyPortEnd { get { return this.Region210; } }
        internal uint[] cCalVect_0 { get { return this.Region306; } }
        internal uint[] cCalVect_63 { get { return this.Region093; } }
        internal uint[] cSensorBlockStart { get { return this.Region093; } }
        internal uint[] cSensorBlockEnd { get { return this.Region096; } }
        internal uint[] cTrailerStart { get { return this.Region150; } }
        internal uint[] cTAt10ms { get { return this.Region143; } }
        internal uint[] cCalchecksum { get { return this.Region155; } }
        internal uint[] cCtripStart { get { return this.Region023; } }
        internal uint[] cCalEAlarmSSIveryhi { get { return this.Region044; } }
        // Connect/WriteDeviceHeader (extended map): clock report = the 6-byte register clock,
        // status write-back register 8, fw 7 second register 32, command register 24; config words
        // readings 192, end 194, start delay 196, log interval 198, LControl 200, time zone 296,
        // file control 90, start time 202 (6 bytes), battery byte and date; the byte cleared at 293
        // is the status byte of the identity block (order only).
        internal uint[] ReportClock_OutEndPoint { get { return this.Region224; } }
        internal uint[] Report2_OutEndPoint { get { return this.Region236; } }
        internal uint[] Report1_OutEndPoint { get { return this.Region243; } }
        internal uint[] Report8_OutEndPoint { get { return this.Region240; } }
        internal uint[] ReportE_OutEndPoint { get { return this.Region306; } }
        internal uint[] Report5_OutEndPoint { get { return this.Region149; } }
        internal uint[] Report3_OutEndPoint { get { return this.Region276; } }
        internal uint[] ReportC_OutEndPoint { get { return this.Region156; } }
        internal uint[] Report4_OutEndPoint { get { return this.Region144; } }
        internal uint[] ReportD_OutEndPoint { get { return this.Region299; } }
        internal uint[] ReportF_OutEndPoint { get { return this.Region327; } }
        internal uint[] Report17_OutEndPoint { get { return this.Region274; } }
        internal uint[] Report16_InEndPoint { get { return this.Region191; } }
        internal uint[] Report18_InEndPoint { get { return this.Region318; } }
        internal uint[] Report2_InEndPoint { get { return this.Region083; } }
        // Checksum words: start command block (300 to 525) at 526, channel block (21 to 33) at 34,
        // the ReadResponse checksum at 1294; the 12-byte start and current time go to the trailer
        // at 1284 before that checksum is written. Counters cleared (order only).
        internal uint[] Report23_OutEndPoint { get { return this.Region315; } }
        internal uint[] Report25_OutEndPoint { get { return this.Region217; } }
        internal uint[] Report10_InEndPoint { get { return this.Region155; } }
        internal uint[] Report0E_OutEndPoint { get { return this.Region143; } }
        internal uint[] Report14_OutEndPoint { get { return this.Region139; } }
        internal uint[] Report10_OutEndPoint { get { return this.Region098; } }
        internal uint[] Report0_OutEndPoint { get { return this.Region190; } }
        // Not matched to any region of the extended map (left {0, 0}): the two flag bytes, the base
        // date, the duration limit, the hold-off pair and the firmware 7 byte.
        internal readonly uint[] Report1_InEndPoint = new uint[2];
        internal readonly uint[] Report7_InEndPoint = new uint[2];
        internal readonly uint[] Report8_InEndPoint = new uint[2];
        internal readonly uint[] ReportB_InEndPoint = new uint[2];
        internal readonly uint[] Report13_InEndPoint = new uint[2];
        internal readonly uint[] Report18_OutEndPoint = new uint[2];
        internal readonly uint[] Report20_OutEndPoint = new uint[2];
        // Firmware 2 and 5 store the start CRC at this address (Region282). TicDevice2 (firmware
        // 11, the only map with Region322) checksums from it to the start delay against the CRC
        // at 448, so there the range starts after that CRC.
        internal uint[] StartCommandAddress { get { return this.Region322[1] != 0 ? this.Region048 : this.Region282; } }
    }
}
