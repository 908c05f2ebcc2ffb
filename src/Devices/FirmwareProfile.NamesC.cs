namespace Devices
{
    partial class FirmwareProfile
    {
        // AlertSettingsMapper.3.cs
        internal readonly uint[] AlertLevelAddress = new uint[2];
        internal readonly uint[] CalCountAddress = new uint[2];
        internal readonly uint[] CalDataAddress = new uint[2];
        internal readonly uint[] CalHeaderAddress = new uint[2];
        internal readonly uint[] CalInstallKeyAddress = new uint[2];
        internal readonly uint[] EntryCountAddress = new uint[2];
        internal readonly uint[] MaxValueAddress = new uint[2];
        internal readonly uint[] MinValueAddress = new uint[2];
        internal readonly uint[] PasswordAddress = new uint[2];
        internal readonly uint[] SecondAlertLevelAddress = new uint[2];
        internal readonly uint[] Sensor2AlertLevelAddress = new uint[2];
        internal readonly uint[] Sensor2CalCountAddress = new uint[2];
        internal readonly uint[] Sensor2EntryCountAddress = new uint[2];
        internal readonly uint[] Sensor2MaxValueAddress = new uint[2];
        internal readonly uint[] Sensor2MinValueAddress = new uint[2];
        internal readonly uint[] Sensor2StepAddress = new uint[2];
        internal readonly uint[] Sensor2TableDataAddress = new uint[2];
        internal readonly uint[] Sensor2TableIdAddress = new uint[2];
        internal readonly uint[] StepAddress = new uint[2];
        internal readonly uint[] TableDataAddress = new uint[2];
        internal readonly uint[] TableIdAddress = new uint[2];
        internal readonly uint[] UserInfoAddress = new uint[2];
        // AlertSettingsMapper.4.cs
        internal readonly uint[] BrandName = new uint[2];
        internal readonly uint[] ChartOptions = new uint[2];
        internal readonly uint[] ChartYAxisMax = new uint[2];
        internal readonly uint[] ChartYAxisMin = new uint[2];
        internal readonly uint[] ChartYAxisScaling = new uint[2];
        internal readonly uint[] ConfigBlock = new uint[2];
        internal readonly uint[] FileControl = new uint[2];
        internal readonly uint[] LastSectorCrc = new uint[2];
        internal readonly uint[] LogoAddress = new uint[2];
        internal readonly uint[] LogoFileType = new uint[2];
        internal readonly uint[] LogoId = new uint[2];
        internal readonly uint[] LogoSize = new uint[2];
        internal readonly uint[] MktDeltaH = new uint[2];
        internal readonly uint[] PdfOptions = new uint[2];
        internal readonly uint[] PdfPassword = new uint[2];
        internal readonly uint[] RecalibratedFlag = new uint[2];
        internal readonly uint[] RecalibratedFlag2 = new uint[2];
        internal readonly uint[] ReportSignature = new uint[2];
        internal readonly uint[] StartTimeAddress = new uint[2];
        internal readonly uint[] TimeZone = new uint[2];
        // TemperatureProtocolBase.cs
        internal readonly uint[] cArchiveInfo = new uint[2];
        internal readonly uint[] cDataFlags = new uint[2];
        internal readonly uint[] cFormatVersion = new uint[2];
        internal readonly uint[] iOffsetChecksum = new uint[2];
        internal readonly uint[] iStartChecksum = new uint[2];
        internal readonly uint[] sAcdEnd = new uint[2];
        internal readonly uint[] sAcdStart = new uint[2];
        internal readonly uint[] sAlertCtl = new uint[2];
        internal readonly uint[] sConsecAlertDelay = new uint[2];
        internal readonly uint[] sLogInfo = new uint[2];
        internal readonly uint[] sLowerAlert = new uint[2];
        internal readonly uint[] sLowerAlertTemp = new uint[2];
        internal readonly uint[] sNonConsecAlertDelay = new uint[2];
        internal readonly uint[] sSettingsEnd = new uint[2];
        internal readonly uint[] sSettingsStart = new uint[2];
        internal readonly uint[] sStartDateTime = new uint[2];
        internal readonly uint[] sStartOffset = new uint[2];
        internal readonly uint[] sUpperAlert = new uint[2];
        internal readonly uint[] sUpperAlertTemp = new uint[2];
        // CalibrationReaderBase.3.cs
        internal readonly uint[] BatteryCounterAddress = new uint[2];
        internal readonly uint[] ElapsedTimeAddress = new uint[2];
        internal readonly uint[] IndicatorAddress = new uint[2];
        internal readonly uint[] LegacyPresetChecksumAddress = new uint[2];
        internal readonly uint[] LegacyPresetStatusAddress = new uint[2];
        internal readonly uint[] LoggingFlagAddress = new uint[2];
        internal readonly uint[] MaxTimeRange = new uint[2];
        internal readonly uint[] MemorySize = new uint[2];
        internal readonly uint[] MinTimeRange = new uint[2];
        internal readonly uint[] PreStartAddress = new uint[2];
        internal readonly uint[] PresetChecksumAddress = new uint[2];
        internal readonly uint[] PresetStatusAddress = new uint[2];
        internal readonly uint[] ReadingsLimitAddress = new uint[2];
        internal readonly uint[] RecordCountAddress = new uint[2];
        internal readonly uint[] StartStatusAddress = new uint[2];
        internal readonly uint[] StatusAddress = new uint[2];
        internal readonly uint[] TimeZoneAddress = new uint[2];
        // TemperatureHumidityLogger.cs
        internal readonly uint[] HexSensorCalData = new uint[2];
        internal readonly uint[] HexSensorCalData_2 = new uint[2];
        internal readonly uint[] KeyInstance = new uint[2];
        internal readonly uint[] KeyInstance2 = new uint[2];
        internal readonly uint[] LowerConsecLimit = new uint[2];
        internal readonly uint[] LowerConsecLimit_2 = new uint[2];
        internal readonly uint[] LowerCurrentAlert = new uint[2];
        internal readonly uint[] LowerCurrentAlert_2 = new uint[2];
        internal readonly uint[] TestSignature = new uint[2];
        internal readonly uint[] UpperConsecLimit = new uint[2];
        internal readonly uint[] UpperConsecLimit_2 = new uint[2];
        internal readonly uint[] UpperCurrentAlert = new uint[2];
        internal readonly uint[] UpperCurrentAlert_2 = new uint[2];
        internal readonly uint[] UpperMinMaxLimit = new uint[2];
        internal readonly uint[] UpperMinMaxLimit_2 = new uint[2];
        internal readonly uint[] UpperNonConsecLimit = new uint[2];
        internal readonly uint[] UpperNonConsecLimit_2 = new uint[2];
        // CalibrationReaderBase.7.cs
        internal readonly uint[] ADCTempCalOffset = new uint[2];
        internal readonly uint[] BaseHeaderSectionLength = new uint[2];
        internal readonly uint[] BattCalCountOffset = new uint[2];
        internal readonly uint[] BattCalTempcoOffset = new uint[2];
        internal readonly uint[] CalMetaDataOffset = new uint[2];
        internal readonly uint[] CorrCalmetaDataOffset = new uint[2];
        internal readonly uint[] HeaderLength = new uint[2];
        internal readonly uint[] HumCalDateOffset = new uint[2];
        internal readonly uint[] HumCalVersionOffset = new uint[2];
        internal readonly uint[] MemBaseOffset = new uint[2];
        internal readonly uint[] RampHeaderSectionOffset = new uint[2];
        internal readonly uint[] RecordLengths = new uint[2];
        internal readonly uint[] StartKeyOffset = new uint[2];
        internal readonly uint[] StopKeyOffset = new uint[2];
        internal readonly uint[] TableControlOffset = new uint[2];
        // AlertSettingsMapper.6.cs
        internal readonly uint[] BatteryDateRange = new uint[2];
        internal readonly uint[] BatteryDrainRange = new uint[2];
        internal readonly uint[] BatteryInitialRange = new uint[2];
        internal readonly uint[] BatteryRemainingRange = new uint[2];
        internal readonly uint[] ClearFlagsRange = new uint[2];
        internal readonly uint[] EndIndexRange = new uint[2];
        internal readonly uint[] ExtendedFlagRange = new uint[2];
        internal readonly uint[] FirstReadingTimeRange = new uint[2];
        internal readonly uint[] LastReadingTimeRange = new uint[2];
        internal readonly uint[] ReadingLimitRange = new uint[2];
        internal readonly uint[] ReadingSize = new uint[2];
        internal readonly uint[] ReadingsWrittenRange = new uint[2];
        internal readonly uint[] StartCommandRange = new uint[2];
        internal readonly uint[] StartIndexRange = new uint[2];
        // CalibrationReaderBase.8.cs
        internal readonly uint[] CalDate = new uint[2];
        internal readonly uint[] CalInstallKey = new uint[2];
        internal readonly uint[] ConsecAlertDelay = new uint[2];
        internal readonly uint[] First_beta_byte = new uint[2];
        internal readonly uint[] Last_beta_byte = new uint[2];
        internal readonly uint[] NonConsAlertDelay = new uint[2];
        internal readonly uint[] Oem = new uint[2];
        internal readonly uint[] Sensor0_type = new uint[2];
        internal readonly uint[] Sensor1_type = new uint[2];
        internal readonly uint[] Sensor0_type_override = new uint[2];
        internal readonly uint[] Sensor_config = new uint[2];
        internal readonly uint[] num_log_blocks = new uint[2];
        internal readonly uint[] num_sys_blocks = new uint[2];
        // AlertSettingsMapper.cs
        internal readonly uint[] ActiveCurrentRange = new uint[2];
        internal readonly uint[] BatteryCapacityAddress = new uint[2];
        internal readonly uint[] ChannelInfoChecksum = new uint[2];
        internal readonly uint[] ChannelInfoStart = new uint[2];
        internal readonly uint[] PasswordChecksum = new uint[2];
        internal readonly uint[] PasswordStart = new uint[2];
        internal readonly uint[] RatedCapacityAddress = new uint[2];
        internal readonly uint[] SleepCurrentRange = new uint[2];
        internal readonly uint[] UserInfoChecksum = new uint[2];
        internal readonly uint[] UserInfoStart = new uint[2];
        // CalibrationReaderBase.11.cs
        internal readonly uint[] ChecksumRegisterA = new uint[2];
        internal readonly uint[] ChecksumRegisterB = new uint[2];
        internal readonly uint[] CurrentTimeRange = new uint[2];
        internal readonly uint[] ExtendedDataAddress = new uint[2];
        internal readonly uint[] LastReadingRange = new uint[2];
        internal readonly uint[] LastRecordTimeRange = new uint[2];
        internal readonly uint[] RecordMemorySize = new uint[2];
        internal readonly uint[] StartReadingRange = new uint[2];
        internal readonly uint[] StartTimeRange = new uint[2];
        // CalibrationReaderBase.14.cs
        internal readonly uint[] CodePageAddress = new uint[2];
        internal readonly uint[] DayStatsCountAddress = new uint[2];
        internal readonly uint[] DayStatsIndexAddress = new uint[2];
        internal readonly uint[] EndPointerAddress = new uint[2];
        internal readonly uint[] PrimaryBlockCountAddress = new uint[2];
        internal readonly uint[] ReadPointerAddress = new uint[2];
        internal readonly uint[] RecordLayout = new uint[2];
        internal readonly uint[] SavedEndPointerAddress = new uint[2];
        internal readonly uint[] SecondaryBlockCountAddress = new uint[2];
        // DraveFenHandle.3.cs
        internal readonly uint[] AlarmHighAddress = new uint[2];
        internal readonly uint[] AlarmLowAddress = new uint[2];
        internal readonly uint[] CalibrationInAddress = new uint[2];
        internal readonly uint[] CalibrationOutAddress = new uint[2];
        internal readonly uint[] FileChannelAddress = new uint[2];
        internal readonly uint[] HaxoLimitAddress = new uint[2];
        internal readonly uint[] HumidityCalibrationAddress = new uint[2];
        internal readonly uint[] SecondaryLimitAddress = new uint[2];
        // CalibrationReaderBase.4.cs
        internal readonly uint[] CalCountRange = new uint[2];
        internal readonly uint[] CalibrationHeaderAddress = new uint[2];
        internal readonly uint[] CalibrationTableAddress = new uint[2];
        internal readonly uint[] ConversionTableAddress = new uint[2];
        internal readonly uint[] MaxValueRange = new uint[2];
        internal readonly uint[] MinValueRange = new uint[2];
        internal readonly uint[] StepRange = new uint[2];
        // DraveFen.SDK.DraveFenIO.Product.cs
        internal readonly uint[] ChannelAlarmsAddress = new uint[2];
        internal readonly uint[] DelayedStartAddress = new uint[2];
        internal readonly uint[] LogMessageAddress = new uint[2];
        internal readonly uint[] LoggingControlAddress = new uint[2];
        internal readonly uint[] LoggingIntervalAddress = new uint[2];
        internal readonly uint[] OffsetStartAddress = new uint[2];
        internal readonly uint[] Sensor1ConfigAddress = new uint[2];
        // DraveFenHandle.4.cs
        internal readonly uint[] ChannelInfoSection = new uint[2];
        internal readonly uint[] ExtendedInfoSection = new uint[2];
        internal readonly uint[] InformationSecondSection = new uint[2];
        internal readonly uint[] InformationSection = new uint[2];
        internal readonly uint[] LPAddr = new uint[2];
        internal readonly uint[] PasswordCodePageLocation = new uint[2];
        internal readonly uint[] PasswordLocation = new uint[2];
        // CalibrationReaderBase.2.cs
        internal readonly uint[] CurrentDateAndTime = new uint[2];
        internal readonly uint[] L = new uint[2];
        internal readonly uint[] LastCalibrationADCSystemAddress = new uint[2];
        internal readonly uint[] MainLogPointerAddressBank0 = new uint[2];
        internal readonly uint[] MainLogPointerAddressBank1 = new uint[2];
        internal readonly uint[] MaximumStartsAllowed = new uint[2];
        internal readonly uint[] MeasurementSize = new uint[2];
        // CalibrationReaderBase.12.cs
        internal readonly uint[] ChannelIdAddress = new uint[2];
        internal readonly uint[] DAControl1Address = new uint[2];
        internal readonly uint[] DAControl2Address = new uint[2];
        internal readonly uint[] DAControl3Address = new uint[2];
        internal readonly uint[] DataFlagsAddress = new uint[2];
        internal readonly uint[] MaxStartsAddress = new uint[2];
        // DraveFenHandle.cs
        internal readonly uint[] AltIdentityReport = new uint[2];
        internal readonly uint[] ConfigReport = new uint[2];
        internal readonly uint[] IdentityReport = new uint[2];
        internal readonly uint[] ProductReport = new uint[2];
        internal readonly uint[] SerialReport = new uint[2];
        // CalibrationReaderBase.15.cs
        internal readonly uint[] CalibrationDateAddress = new uint[2];
        internal readonly uint[] PageEraseAddress = new uint[2];
        internal readonly uint[] RapidAreaAddress = new uint[2];
        internal readonly uint[] SecondaryCalibrationDateAddress = new uint[2];
        internal readonly uint[] StopCommandAddress = new uint[2];
        // (root)DraveFenHandle.cs
        internal readonly uint[] ExtendedLayout = new uint[2];
        internal readonly uint[] FallbackStatusLocation = new uint[2];
        internal readonly uint[] FlagsLocation = new uint[2];
        internal readonly uint[] LogLayout = new uint[2];
        internal readonly uint[] StatusLocation = new uint[2];
        // DraveFenHandle.2.cs
        internal readonly uint[] Capabilities = new uint[2];
        internal readonly uint[] DRevolutionLookup = new uint[2];
        internal readonly uint[] ErrorDetectLookup = new uint[2];
        internal readonly uint[] TemperatureIndexLookup = new uint[2];
        // Devices.AlertSettingsMapper.cs
        internal readonly uint[] ChartLowerLimit = new uint[2];
        internal readonly uint[] ChartScaling = new uint[2];
        internal readonly uint[] ChartUpperLimit = new uint[2];
        internal readonly uint[] ConfigFlags = new uint[2];
        // CalibrationReaderBase.9.cs
        internal readonly uint[] MemoryLayout = new uint[2];
        internal readonly uint[] SignatureOffset = new uint[2];
        internal readonly uint[] TimestampHighOffset = new uint[2];
        internal readonly uint[] TimestampRange = new uint[2];
        // McfDevices30.cs
        internal readonly uint[] BatteryThresholdAddress = new uint[2];
        internal readonly uint[] HoldoffAddress = new uint[2];
        internal readonly uint[] LeaseRange = new uint[2];
        // DraveFenHandle.5.cs
        internal readonly uint[] fp_BootCode_appRun = new uint[2];
        internal readonly uint[] fp_ExtendedProductID = new uint[2];
        internal readonly uint[] fp_ProductID = new uint[2];
        // CalibrationReaderBase.6.cs
        internal readonly uint[] AlternateFlagAddresses = new uint[2];
        internal readonly uint[] RecalibrationFlagAddresses = new uint[2];
        // DraveFenHandle.6.cs
        internal readonly uint[] AddressSize = new uint[2];
        // CalibrationReaderBase.10.cs
        internal readonly uint[] Parameters = new uint[2];
        // DeviceFileFormat.cs
        internal readonly uint[] ReverseRangeBounds = new uint[2];
    }
}
