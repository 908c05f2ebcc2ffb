namespace Devices
{
    partial class FirmwareProfile
    {
        // AlertSettingsMapper.3.cs
        // first alert group's 2-byte threshold; later slots 5 bytes on = the level-5 1+2+2 groups
        internal uint[] AlertLevelAddress { get { return this.Region003; } }
        // second group's threshold (legacy two-slot form, levels below 5 and fw 4)
        internal uint[] SecondAlertLevelAddress { get { return this.Region007; } }
        // second sensor's groups from 1249, threshold at 1252, 5 bytes apart
        internal uint[] Sensor2AlertLevelAddress { get { return this.Region025; } }
        // conversion table: id, count, step, cal count, max, min (1,1,2,2,2,2) then 2-byte entries
        internal uint[] TableIdAddress { get { return this.Region288; } }
        internal uint[] EntryCountAddress { get { return this.Region195; } }
        internal uint[] StepAddress { get { return this.Region074; } }
        internal uint[] CalCountAddress { get { return this.Region304; } }
        internal uint[] MaxValueAddress { get { return this.Region070; } }
        internal uint[] MinValueAddress { get { return this.Region278; } }
        internal uint[] TableDataAddress { get { return this.Region046; } }
        // second sensor's table: the same run at 3184 (each region one above the first sensor's)
        internal uint[] Sensor2TableIdAddress { get { return this.Region289; } }
        internal uint[] Sensor2EntryCountAddress { get { return this.Region196; } }
        internal uint[] Sensor2StepAddress { get { return this.Region075; } }
        internal uint[] Sensor2CalCountAddress { get { return this.Region305; } }
        internal uint[] Sensor2MaxValueAddress { get { return this.Region071; } }
        internal uint[] Sensor2MinValueAddress { get { return this.Region279; } }
        internal uint[] Sensor2TableDataAddress { get { return this.Region047; } }
        // correction block right after the cal points: header byte, install key, 3-byte items
        internal uint[] CalHeaderAddress { get { return this.Region334; } }
        internal uint[] CalInstallKeyAddress { get { return this.Region078; } }
        internal uint[] CalDataAddress { get { return this.Region295; } }
        internal uint[] PasswordAddress { get { return this.Region198; } }
        internal uint[] UserInfoAddress { get { return this.Region333; } }

        // AlertSettingsMapper.4.cs
        internal readonly uint[] BrandName = new uint[2];
        internal readonly uint[] ChartOptions = new uint[2];
        internal readonly uint[] ChartYAxisMax = new uint[2];
        internal readonly uint[] ChartYAxisMin = new uint[2];
        internal readonly uint[] ChartYAxisScaling = new uint[2];
        internal readonly uint[] ConfigBlock = new uint[2];
        // PDF logo block 84..90: logo id, file type, address, size, then file control; MKT delta H
        // just before
        internal uint[] FileControl { get { return this.Region327; } }
        internal readonly uint[] LastSectorCrc = new uint[2];
        internal uint[] LogoAddress { get { return this.Region329; } }
        internal uint[] LogoFileType { get { return this.Region330; } }
        internal uint[] LogoId { get { return this.Region326; } }
        internal uint[] LogoSize { get { return this.Region328; } }
        internal uint[] MktDeltaH { get { return this.Region331; } }
        internal readonly uint[] PdfOptions = new uint[2];
        internal readonly uint[] PdfPassword = new uint[2];
        // bit 7 of the calibration header byte marks a recalibration (as LoadCalibrationTable reads
        // it)
        internal uint[] RecalibratedFlag { get { return this.Region192; } }
        // second channel's calibration header
        internal uint[] RecalibratedFlag2 { get { return this.Region193; } }
        internal readonly uint[] ReportSignature = new uint[2];
        internal uint[] StartTimeAddress { get { return this.Region274; } }
        internal uint[] TimeZone { get { return this.Region175; } }

        // TemperatureProtocolBase.cs
        // firmware 1: the variant comment (bytes 30-31 below format 2, byte 31 from format 2) =
        // SetChannelMode's clear-then-write
        internal uint[] cArchiveInfo { get { return this.Region097; } }
        internal uint[] cDataFlags { get { return this.Region085; } }
        // the format byte that the file loader and ReadDevice pass back as the variant
        internal uint[] cFormatVersion { get { return this.Region297; } }
        internal uint[] iOffsetChecksum { get { return this.Region315; } }
        // CRC word just before the calibration header
        internal uint[] iStartChecksum { get { return this.Region282; } }
        internal uint[] sAcdStart { get { return this.Region150; } }
        internal uint[] sAcdEnd { get { return this.Region307; } }
        // 57..63: alert control, two delays, ADC upper/lower words; log info follows at 64
        internal uint[] sAlertCtl { get { return this.Region055; } }
        internal uint[] sConsecAlertDelay { get { return this.Region053; } }
        internal uint[] sNonConsecAlertDelay { get { return this.Region052; } }
        internal uint[] sUpperAlert { get { return this.Region324; } }
        internal uint[] sLowerAlert { get { return this.Region174; } }
        internal uint[] sUpperAlertTemp { get { return this.Region323; } }
        internal uint[] sLowerAlertTemp { get { return this.Region173; } }
        internal uint[] sLogInfo { get { return this.Region048; } }
        internal uint[] sSettingsStart { get { return this.Region316; } }
        internal uint[] sSettingsEnd { get { return this.Region198; } }
        // calibration header: version nibble above 7 = recalibrated, count of 4-byte points that
        // follow
        internal uint[] sStartDateTime { get { return this.Region192; } }
        internal uint[] sStartOffset { get { return this.Region050; } }

        // CalibrationReaderBase.3.cs
        internal readonly uint[] BatteryCounterAddress = new uint[2];
        internal readonly uint[] ElapsedTimeAddress = new uint[2];
        internal readonly uint[] IndicatorAddress = new uint[2];
        internal readonly uint[] LegacyPresetChecksumAddress = new uint[2];
        internal readonly uint[] LegacyPresetStatusAddress = new uint[2];
        internal readonly uint[] LoggingFlagAddress = new uint[2];
        internal uint[] MaxTimeRange { get { return this.Region143; } }
        // start of the log area = size of the configuration image
        internal uint[] MemorySize { get { return this.Region154; } }
        internal uint[] MinTimeRange { get { return this.Region274; } }
        internal readonly uint[] PreStartAddress = new uint[2];
        internal readonly uint[] PresetChecksumAddress = new uint[2];
        internal readonly uint[] PresetStatusAddress = new uint[2];
        internal readonly uint[] ReadingsLimitAddress = new uint[2];
        internal readonly uint[] RecordCountAddress = new uint[2];
        internal uint[] StartStatusAddress { get { return this.Region083; } }
        internal uint[] StatusAddress { get { return this.Region083; } }
        internal uint[] TimeZoneAddress { get { return this.Region175; } }

        // TemperatureHumidityLogger.cs
        // 2-byte cal date; _2 and KeyInstance2 are the second channel's copies at 3072..
        internal uint[] HexSensorCalData { get { return this.Region048; } }
        internal uint[] HexSensorCalData_2 { get { return this.Region049; } }
        internal uint[] KeyInstance { get { return this.Region078; } }
        internal uint[] KeyInstance2 { get { return this.Region079; } }
        // USricRawAlerts[i] = threshold of alert group i (third field of each 1+2+2 group)
        internal uint[] UpperCurrentAlert { get { return this.Region003; } }
        internal uint[] LowerCurrentAlert { get { return this.Region007; } }
        internal uint[] UpperMinMaxLimit { get { return this.Region011; } }
        internal uint[] UpperNonConsecLimit { get { return this.Region015; } }
        internal uint[] UpperConsecLimit { get { return this.Region019; } }
        internal uint[] LowerConsecLimit { get { return this.Region022; } }
        internal uint[] UpperCurrentAlert_2 { get { return this.Region025; } }
        internal uint[] LowerCurrentAlert_2 { get { return this.Region029; } }
        internal uint[] UpperMinMaxLimit_2 { get { return this.Region033; } }
        internal uint[] UpperNonConsecLimit_2 { get { return this.Region037; } }
        internal uint[] UpperConsecLimit_2 { get { return this.Region041; } }
        internal uint[] LowerConsecLimit_2 { get { return this.Region044; } }
        // [1] is the reading size (2, or 4 for level 12)
        internal uint[] TestSignature { get { return this.Region154; } }

        // CalibrationReaderBase.7.cs
        internal readonly uint[] ADCTempCalOffset = new uint[2];
        internal readonly uint[] BaseHeaderSectionLength = new uint[2];
        internal readonly uint[] BattCalCountOffset = new uint[2];
        internal readonly uint[] BattCalTempcoOffset = new uint[2];
        internal readonly uint[] CalMetaDataOffset = new uint[2];
        internal readonly uint[] CorrCalmetaDataOffset = new uint[2];
        // the loader sets its start from AlertSettingsMapper.HeaderLength
        internal uint[] HeaderLength { get { return this.Region240; } }
        internal readonly uint[] HumCalDateOffset = new uint[2];
        internal readonly uint[] HumCalVersionOffset = new uint[2];
        internal readonly uint[] MemBaseOffset = new uint[2];
        internal readonly uint[] RampHeaderSectionOffset = new uint[2];
        // [0] log start, [1] record size
        internal uint[] RecordLengths { get { return this.Region154; } }
        internal readonly uint[] StartKeyOffset = new uint[2];
        internal readonly uint[] StopKeyOffset = new uint[2];
        internal readonly uint[] TableControlOffset = new uint[2];

        // AlertSettingsMapper.6.cs
        internal uint[] BatteryDateRange { get { return this.Region318; } }
        internal uint[] BatteryDrainRange { get { return this.Region319; } }
        internal uint[] BatteryInitialRange { get { return this.Region273; } }
        internal uint[] BatteryRemainingRange { get { return this.Region191; } }
        internal uint[] ClearFlagsRange { get { return this.Region189; } }
        // 2050..2069: five 4-byte fields = extended flag, start, end, written, limit (the order
        // ReadConfigFromMemory reads)
        internal uint[] EndIndexRange { get { return this.Region104; } }
        internal uint[] ExtendedFlagRange { get { return this.Region139; } }
        internal uint[] FirstReadingTimeRange { get { return this.Region274; } }
        internal uint[] LastReadingTimeRange { get { return this.Region143; } }
        internal uint[] ReadingLimitRange { get { return this.Region054; } }
        internal uint[] ReadingSize { get { return this.Region154; } }
        internal uint[] ReadingsWrittenRange { get { return this.Region098; } }
        internal uint[] StartCommandRange { get { return this.Region188; } }
        internal uint[] StartIndexRange { get { return this.Region190; } }

        // CalibrationReaderBase.8.cs
        internal uint[] CalDate { get { return this.Region048; } }
        internal readonly uint[] CalInstallKey = new uint[2];
        internal uint[] ConsecAlertDelay { get { return this.Region053; } }
        internal readonly uint[] First_beta_byte = new uint[2];
        internal readonly uint[] Last_beta_byte = new uint[2];
        internal uint[] NonConsAlertDelay { get { return this.Region052; } }
        internal readonly uint[] Oem = new uint[2];
        internal readonly uint[] Sensor0_type = new uint[2];
        internal readonly uint[] Sensor1_type = new uint[2];
        internal readonly uint[] Sensor0_type_override = new uint[2];
        internal readonly uint[] Sensor_config = new uint[2];
        internal readonly uint[] num_log_blocks = new uint[2];
        internal readonly uint[] num_sys_blocks = new uint[2];

        // AlertSettingsMapper.cs
        internal uint[] ActiveCurrentRange { get { return this.Region321; } }
        internal uint[] BatteryCapacityAddress { get { return this.Region191; } }
        internal uint[] ChannelInfoChecksum { get { return this.Region217; } }
        internal uint[] ChannelInfoStart { get { return this.Region142; } }
        internal uint[] PasswordChecksum { get { return this.Region315; } }
        internal uint[] PasswordStart { get { return this.Region198; } }
        internal uint[] RatedCapacityAddress { get { return this.Region273; } }
        internal uint[] SleepCurrentRange { get { return this.Region320; } }
        // X: the word directly after the 160-byte user info (loader comment)
        internal uint[] UserInfoChecksum { get { return this.Region081; } }
        internal uint[] UserInfoStart { get { return this.Region333; } }

        // CalibrationReaderBase.11.cs
        internal readonly uint[] ChecksumRegisterA = new uint[2];
        internal readonly uint[] ChecksumRegisterB = new uint[2];
        internal readonly uint[] CurrentTimeRange = new uint[2];
        internal readonly uint[] ExtendedDataAddress = new uint[2];
        internal uint[] LastReadingRange { get { return this.Region143; } }
        internal readonly uint[] LastRecordTimeRange = new uint[2];
        internal readonly uint[] RecordMemorySize = new uint[2];
        internal uint[] StartReadingRange { get { return this.Region274; } }
        internal uint[] StartTimeRange { get { return this.Region274; } }

        // CalibrationReaderBase.14.cs
        internal readonly uint[] CodePageAddress = new uint[2];
        internal readonly uint[] DayStatsCountAddress = new uint[2];
        internal readonly uint[] DayStatsIndexAddress = new uint[2];
        internal readonly uint[] EndPointerAddress = new uint[2];
        internal readonly uint[] PrimaryBlockCountAddress = new uint[2];
        internal readonly uint[] ReadPointerAddress = new uint[2];
        internal uint[] RecordLayout { get { return this.Region154; } }
        internal readonly uint[] SavedEndPointerAddress = new uint[2];
        internal readonly uint[] SecondaryBlockCountAddress = new uint[2];

        // DraveFenHandle.3.cs
        // gets the CRC of ReadResponse (= iOffsetChecksum)
        internal uint[] AlarmHighAddress { get { return this.Region315; } }
        // gets the start-command CRC from GetDeviceData (= iStartChecksum)
        internal uint[] AlarmLowAddress { get { return this.Region282; } }
        // gets the CRC of BuildReadCommand (= ChannelInfoChecksum)
        internal uint[] CalibrationInAddress { get { return this.Region217; } }
        internal readonly uint[] CalibrationOutAddress = new uint[2];
        internal readonly uint[] FileChannelAddress = new uint[2];
        internal readonly uint[] HaxoLimitAddress = new uint[2];
        internal readonly uint[] HumidityCalibrationAddress = new uint[2];
        internal readonly uint[] SecondaryLimitAddress = new uint[2];

        // CalibrationReaderBase.4.cs
        internal uint[] CalCountRange { get { return this.Region304; } }
        // header byte, 4-byte points, then correction header / install key / items
        internal uint[] CalibrationHeaderAddress { get { return this.Region192; } }
        internal uint[] CalibrationTableAddress { get { return this.Region050; } }
        internal uint[] ConversionTableAddress { get { return this.Region046; } }
        internal uint[] MaxValueRange { get { return this.Region070; } }
        internal uint[] MinValueRange { get { return this.Region278; } }
        internal uint[] StepRange { get { return this.Region074; } }

        // DraveFen.SDK.DraveFenIO.Product.cs
        internal readonly uint[] ChannelAlarmsAddress = new uint[2];
        internal readonly uint[] DelayedStartAddress = new uint[2];
        internal readonly uint[] LogMessageAddress = new uint[2];
        internal readonly uint[] LoggingControlAddress = new uint[2];
        internal readonly uint[] LoggingIntervalAddress = new uint[2];
        internal readonly uint[] OffsetStartAddress = new uint[2];
        internal readonly uint[] Sensor1ConfigAddress = new uint[2];

        // DraveFenHandle.4.cs
        internal uint[] ChannelInfoSection { get { return this.Region142; } }
        // fw 12 reads 5 bytes with the product ID in bytes 1-2: 31 + 1 = Region216
        internal uint[] ExtendedInfoSection { get { return this.Region097; } }
        internal uint[] InformationSecondSection { get { return this.Region297; } }
        internal uint[] InformationSection { get { return this.Region084; } }
        internal uint[] LPAddr { get { return this.Region216; } }
        internal readonly uint[] PasswordCodePageLocation = new uint[2];
        internal uint[] PasswordLocation { get { return this.Region198; } }

        // CalibrationReaderBase.2.cs
        internal readonly uint[] CurrentDateAndTime = new uint[2];
        internal readonly uint[] L = new uint[2];
        internal readonly uint[] LastCalibrationADCSystemAddress = new uint[2];
        internal readonly uint[] MainLogPointerAddressBank0 = new uint[2];
        internal readonly uint[] MainLogPointerAddressBank1 = new uint[2];
        internal readonly uint[] MaximumStartsAllowed = new uint[2];
        // firmware 5: "160 - MeasurementSize[0]" and the 1-byte field at 160
        internal uint[] MeasurementSize { get { return this.Region228; } }

        // CalibrationReaderBase.12.cs
        internal uint[] ChannelIdAddress { get { return this.Region097; } }
        // 240..243: four single bytes = the 4-byte DA control; byte 0 is never written
        internal uint[] DAControl1Address { get { return this.Region094; } }
        internal uint[] DAControl2Address { get { return this.Region095; } }
        internal uint[] DAControl3Address { get { return this.Region096; } }
        internal uint[] DataFlagsAddress { get { return this.Region085; } }
        internal readonly uint[] MaxStartsAddress = new uint[2];

        // DraveFenHandle.cs
        internal uint[] AltIdentityReport { get { return this.Region297; } }
        // fw 6-8 read 15 bytes here; bytes 11-12 = Region216 (product ID) at 32
        internal uint[] ConfigReport { get { return this.Region142; } }
        internal uint[] IdentityReport { get { return this.Region084; } }
        // fw 9-11: 1-byte product ID at byte 0 of the 6 bytes read
        internal uint[] ProductReport { get { return this.Region216; } }
        // 5 bytes in every map, the form both callers decode (4 bytes + 2 digits)
        internal uint[] SerialReport { get { return this.Region199; } }

        // CalibrationReaderBase.15.cs
        internal uint[] CalibrationDateAddress { get { return this.Region048; } }
        internal readonly uint[] PageEraseAddress = new uint[2];
        internal readonly uint[] RapidAreaAddress = new uint[2];
        internal uint[] SecondaryCalibrationDateAddress { get { return this.Region049; } }
        internal readonly uint[] StopCommandAddress = new uint[2];

        // DraveFenHandle.cs (root)
        internal readonly uint[] ExtendedLayout = new uint[2];
        // no Region083 in firmware 2; 70 there is Region101, and Region085 (74) lies in its 6 bytes
        internal uint[] FallbackStatusLocation { get { return this.Region101; } }
        // within the 6 bytes read from Region083 (fw 1, 3, 5) or Region101 (fw 2); 1 byte for fw
        // 6-8, 12
        internal uint[] FlagsLocation { get { return this.Region085; } }
        // [0] = log start (end of the configuration), [1] = record size (4 for the 2-channel fw 2
        // and level 12)
        internal uint[] LogLayout { get { return this.Region154; } }
        internal uint[] StatusLocation { get { return this.Region083; } }

        // DraveFenHandle.2.cs
        internal uint[] Capabilities { get { return this.Region216; } }
        internal uint[] DRevolutionLookup { get { return this.Region084; } }
        internal uint[] ErrorDetectLookup { get { return this.Region083; } }
        internal uint[] TemperatureIndexLookup { get { return this.Region297; } }

        // Devices.AlertSettingsMapper.cs
        internal readonly uint[] ChartLowerLimit = new uint[2];
        internal readonly uint[] ChartScaling = new uint[2];
        internal readonly uint[] ChartUpperLimit = new uint[2];
        internal readonly uint[] ConfigFlags = new uint[2];

        // CalibrationReaderBase.9.cs
        internal uint[] MemoryLayout { get { return this.Region154; } }
        internal readonly uint[] SignatureOffset = new uint[2];
        internal readonly uint[] TimestampHighOffset = new uint[2];
        internal readonly uint[] TimestampRange = new uint[2];

        // McfDevices30.cs
        internal readonly uint[] BatteryThresholdAddress = new uint[2];
        internal readonly uint[] HoldoffAddress = new uint[2];
        internal readonly uint[] LeaseRange = new uint[2];

        // DraveFenHandle.5.cs
        internal uint[] fp_BootCode_appRun { get { return this.Region297; } }
        internal uint[] fp_ExtendedProductID { get { return this.Region084; } }
        internal uint[] fp_ProductID { get { return this.Region216; } }

        // CalibrationReaderBase.6.cs
        internal readonly uint[] AlternateFlagAddresses = new uint[2];
        internal uint[] RecalibrationFlagAddresses { get { return this.Region192; } }

        // DraveFenHandle.6.cs
        internal uint[] AddressSize { get { return this.Region199; } }

        // CalibrationReaderBase.10.cs
        internal readonly uint[] Parameters = new uint[2];

        // DeviceFileFormat.cs
        internal readonly uint[] ReverseRangeBounds = new uint[2];
    }
}
