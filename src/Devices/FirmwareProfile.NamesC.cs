namespace Devices
{
    partial class FirmwareProfile
    {
        // Named views of the regions the loaders set (part C of the names). A name whose region
        // could not be identified keeps a {0, 0} array of its own, as a field the map lacks.
        // AlertSettingsMapper.3.cs (firmware 4, 6, 7, 8, 12: extended map and firmware 4 map)
        // Alert slots: the 2-byte threshold of each group; from level 5 the groups are 1 + 2 + 2
        // bytes, so slot i is 5 * i on. Below level 5 and for firmware 4 only the first two slots.
        internal uint[] AlertLevelAddress { get { return this.Region003; } }
        internal uint[] SecondAlertLevelAddress { get { return this.Region007; } }
        internal uint[] Sensor2AlertLevelAddress { get { return this.Region025; } }
        // Conversion table: id, count (1 byte each), step, cal count, max, min (2 bytes each), then
        // 2-byte entries; the second sensor's copy at 3184 is each region's successor.
        internal uint[] TableIdAddress { get { return this.Region288; } }
        internal uint[] EntryCountAddress { get { return this.Region195; } }
        internal uint[] StepAddress { get { return this.Region074; } }
        internal uint[] CalCountAddress { get { return this.Region304; } }
        internal uint[] MaxValueAddress { get { return this.Region070; } }
        internal uint[] MinValueAddress { get { return this.Region278; } }
        internal uint[] TableDataAddress { get { return this.Region046; } }
        internal uint[] Sensor2TableIdAddress { get { return this.Region289; } }
        internal uint[] Sensor2EntryCountAddress { get { return this.Region196; } }
        internal uint[] Sensor2StepAddress { get { return this.Region075; } }
        internal uint[] Sensor2CalCountAddress { get { return this.Region305; } }
        internal uint[] Sensor2MaxValueAddress { get { return this.Region071; } }
        internal uint[] Sensor2MinValueAddress { get { return this.Region279; } }
        internal uint[] Sensor2TableDataAddress { get { return this.Region047; } }
        // Corrections right after the calibration points: header, install key, 3-byte items.
        internal uint[] CalHeaderAddress { get { return this.Region334; } }
        internal uint[] CalInstallKeyAddress { get { return this.Region078; } }
        internal uint[] CalDataAddress { get { return this.Region295; } }
        internal uint[] PasswordAddress { get { return this.Region198; } }
        internal uint[] UserInfoAddress { get { return this.Region333; } }
        // AlertSettingsMapper.4.cs and Devices.AlertSettingsMapper.cs (extended map PDF settings)
        // PDF block 131 to 191 in the order the writer stores it: options, chart scaling, chart
        // options, chart max and min words, 16-byte password and brand, 4-byte MKT delta H, logo
        // id, type and address. From the logo size on the match is by order only.
        internal uint[] PdfOptions { get { return this.Region212; } }
        internal uint[] ChartYAxisScaling { get { return this.Region204; } }
        internal uint[] ChartScaling { get { return this.Region204; } }
        internal uint[] ChartOptions { get { return this.Region201; } }
        internal uint[] ChartYAxisMax { get { return this.Region202; } }
        internal uint[] ChartUpperLimit { get { return this.Region202; } }
        internal uint[] ChartYAxisMin { get { return this.Region203; } }
        internal uint[] ChartLowerLimit { get { return this.Region203; } }
        internal uint[] PdfPassword { get { return this.Region213; } }
        internal uint[] BrandName { get { return this.Region200; } }
        internal uint[] MktDeltaH { get { return this.Region211; } }
        internal uint[] LogoId { get { return this.Region207; } }
        internal uint[] LogoFileType { get { return this.Region206; } }
        internal uint[] LogoAddress { get { return this.Region205; } }
        internal uint[] LogoSize { get { return this.Region210; } }
        internal uint[] FileControl { get { return this.Region208; } }
        internal uint[] ReportSignature { get { return this.Region214; } }
        internal uint[] ConfigFlags { get { return this.Region214; } }
        // The signed quarter-hour time zone byte the device settings use.
        internal uint[] TimeZone { get { return this.Region299; } }
        // Bit 7 of each channel's calibration header marks a recalibration.
        internal uint[] RecalibratedFlag { get { return this.Region192; } }
        internal uint[] RecalibratedFlag2 { get { return this.Region193; } }
        // Order only: the register run of the extended map ends with Region243 at 32.
        internal uint[] ConfigBlock { get { return this.Region243; } }
        internal readonly uint[] LastSectorCrc = new uint[2];
        // 4 seconds bytes and 5 zero bytes: the indicator block at 16 (fw 1 to 5 register run).
        internal uint[] StartTimeAddress { get { return this.Region245; } }
        // TemperatureProtocolBase.cs (firmware 1)
        // Region097 is the variant-dependent field (bytes 30-31 below format 2, byte 31 from it):
        // the archive info SetChannelMode clears and then rewrites with the channel ID.
        internal uint[] cArchiveInfo { get { return this.Region097; } }
        // The format byte ReadDevice and the file loader pass back as the variant; the data flags.
        internal uint[] cFormatVersion { get { return this.Region101; } }
        internal uint[] cDataFlags { get { return this.Region085; } }
        // 57 to 63: alert control, two delays, ADC upper and lower words; log info word at 64. The
        // temperature words at 84 and 86 (as SensorLoggerBase's layout for firmware 3).
        internal uint[] sAlertCtl { get { return this.Region055; } }
        internal uint[] sConsecAlertDelay { get { return this.Region053; } }
        internal uint[] sNonConsecAlertDelay { get { return this.Region052; } }
        internal uint[] sUpperAlert { get { return this.Region324; } }
        internal uint[] sLowerAlert { get { return this.Region174; } }
        internal uint[] sUpperAlertTemp { get { return this.Region323; } }
        internal uint[] sLowerAlertTemp { get { return this.Region173; } }
        internal uint[] sLogInfo { get { return this.Region048; } }
        // Start CRC at 128 over the word at 64 and 130 to 191 (calibration header: a nibble above 7
        // marks recalibration, then the 4-byte points); config CRC at 126 over the settings from
        // 66.
        internal uint[] iStartChecksum { get { return this.Region282; } }
        internal uint[] sStartDateTime { get { return this.Region192; } }
        internal uint[] sStartOffset { get { return this.Region076; } }
        internal uint[] iOffsetChecksum { get { return this.Region315; } }
        internal uint[] sSettingsStart { get { return this.Region316; } }
        // Weak: by analogy with the firmware 5 alarm CRC segments (16 to 35, then up to the
        // password).
        internal uint[] sAcdStart { get { return this.Region199; } }
        internal uint[] sAcdEnd { get { return this.Region149; } }
        internal uint[] sSettingsEnd { get { return this.Region198; } }
        // CalibrationReaderBase.3.cs
        // The register run of firmware 1 to 5: 4-byte clock at 16, 3-byte start at 20, two bytes;
        // the FrameFlags status byte at 25.
        internal uint[] IndicatorAddress { get { return this.Region245; } }
        internal uint[] StartStatusAddress { get { return this.Region223; } }
        // The status byte (StatusFlags, bit 0x80 = logging) and the signed quarter-hour time zone.
        internal uint[] StatusAddress { get { return this.Region175; } }
        internal uint[] TimeZoneAddress { get { return this.Region299; } }
        // Start of the log = size of the configuration image.
        internal uint[] MemorySize { get { return this.Region154; } }
        // An interval byte above 128 loses its top bit and the start CRC is rebuilt (as
        // Product.cs).
        internal uint[] PresetStatusAddress { get { return this.Region156; } }
        internal uint[] PresetChecksumAddress { get { return this.Region282; } }
        // Firmware 2: the humidity calibration version byte (130, flags in its top two bits) and
        // the stop-command CRC at 128.
        internal uint[] LegacyPresetStatusAddress { get { return this.Region102; } }
        internal uint[] LegacyPresetChecksumAddress { get { return this.Region105; } }
        internal uint[] ReadingsLimitAddress { get { return this.Region306; } }
        // Weak: readings written.
        internal uint[] RecordCountAddress { get { return this.Region157; } }
        // Firmware 3 battery: counter byte at 9 (units of 10), install date word at 12 (0.137 per
        // day), base date word at 76 (0.576 per day).
        internal uint[] BatteryCounterAddress { get { return this.Region065; } }
        internal uint[] MinTimeRange { get { return this.Region056; } }
        internal uint[] MaxTimeRange { get { return this.Region275; } }
        internal readonly uint[] ElapsedTimeAddress = new uint[2];
        internal readonly uint[] LoggingFlagAddress = new uint[2];
        internal readonly uint[] PreStartAddress = new uint[2];
        // TemperatureHumidityLogger.cs (firmware 12)
        // USricRawAlerts[i] = the threshold word of alert group i; _2 = the second sensor's groups.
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
        // Calibration date word and install key of each channel (second channel from 3072).
        internal uint[] HexSensorCalData { get { return this.Region076; } }
        internal uint[] HexSensorCalData_2 { get { return this.Region077; } }
        internal uint[] KeyInstance { get { return this.Region078; } }
        internal uint[] KeyInstance2 { get { return this.Region079; } }
        // [1] is the reading size: 2, or 4 for level 12.
        internal uint[] TestSignature { get { return this.Region154; } }
        // CalibrationReaderBase.7.cs
        // Calibration date; firmware 5 ADC count word, battery tempco and count bytes; conversion
        // table cal count.
        internal uint[] CalMetaDataOffset { get { return this.Region076; } }
        internal uint[] ADCTempCalOffset { get { return this.Region048; } }
        internal uint[] BattCalTempcoOffset { get { return this.Region064; } }
        internal uint[] BattCalCountOffset { get { return this.Region063; } }
        internal uint[] CorrCalmetaDataOffset { get { return this.Region304; } }
        // Firmware 2 humidity calibration: table control 164, version byte 130, date word 162.
        internal uint[] TableControlOffset { get { return this.Region134; } }
        internal uint[] HumCalVersionOffset { get { return this.Region102; } }
        internal uint[] HumCalDateOffset { get { return this.Region131; } }
        // Day records: 20 bytes from 1024 (fw 9, 10), 6 bytes from 768 (fw 11, at most 1096).
        internal uint[] MemBaseOffset { get { return this.Region090; } }
        internal uint[] RecordLengths { get { return this.Region154; } }
        // Register run: base section from 16, ramp section 16 bytes from 48 (to 0x40), header end
        // at Region240 (the start the loader takes from AlertSettingsMapper.HeaderLength).
        internal uint[] BaseHeaderSectionLength { get { return this.Region245; } }
        internal uint[] RampHeaderSectionOffset { get { return this.Region221; } }
        internal uint[] HeaderLength { get { return this.Region240; } }
        internal readonly uint[] StartKeyOffset = new uint[2];
        internal readonly uint[] StopKeyOffset = new uint[2];
        // AlertSettingsMapper.6.cs (extended map second run from 2048)
        // Five 4-byte fields from 2050 in the order ReadConfigFromMemory reads them.
        internal uint[] ExtendedFlagRange { get { return this.Region139; } }
        internal uint[] StartIndexRange { get { return this.Region190; } }
        internal uint[] EndIndexRange { get { return this.Region104; } }
        internal uint[] ReadingsWrittenRange { get { return this.Region098; } }
        internal uint[] ReadingLimitRange { get { return this.Region054; } }
        // Words around them: flags at 2048, start command at 2070; 4-byte battery date and drain.
        internal uint[] ClearFlagsRange { get { return this.Region189; } }
        internal uint[] StartCommandRange { get { return this.Region188; } }
        internal uint[] BatteryDateRange { get { return this.Region318; } }
        internal uint[] BatteryDrainRange { get { return this.Region319; } }
        // The battery byte (units of 10) and the stored baseline (absent from the extended map).
        internal uint[] BatteryRemainingRange { get { return this.Region065; } }
        internal uint[] BatteryInitialRange { get { return this.Region063; } }
        // Last and first reading times (6 bytes in the extended map, 4 in the others).
        internal uint[] LastReadingTimeRange { get { return this.Region143; } }
        internal uint[] FirstReadingTimeRange { get { return this.Region274; } }
        internal uint[] ReadingSize { get { return this.Region154; } }
        // CalibrationReaderBase.8.cs
        internal uint[] CalDate { get { return this.Region076; } }
        // Install key slot = base + 4 * count, key at + 1 (as LoadCalibrationTable): the points and
        // the header byte that holds the count.
        internal uint[] CalInstallKey { get { return this.Region050; } }
        internal uint[] Oem { get { return this.Region192; } }
        internal uint[] ConsecAlertDelay { get { return this.Region053; } }
        internal uint[] NonConsAlertDelay { get { return this.Region052; } }
        internal readonly uint[] First_beta_byte = new uint[2];
        internal readonly uint[] Last_beta_byte = new uint[2];
        internal readonly uint[] Sensor0_type = new uint[2];
        internal readonly uint[] Sensor1_type = new uint[2];
        internal readonly uint[] Sensor0_type_override = new uint[2];
        internal readonly uint[] Sensor_config = new uint[2];
        internal readonly uint[] num_log_blocks = new uint[2];
        internal readonly uint[] num_sys_blocks = new uint[2];
        // AlertSettingsMapper.cs
        // The four checksummed blocks: 528 to 637 (checked at 638), 640 to 893 (894), the second
        // channel's 3072 to 3181 (3182); firmware 4: 64 to 125 (126).
        internal uint[] PasswordStart { get { return this.Region048; } }
        internal uint[] PasswordChecksum { get { return this.Region282; } }
        internal uint[] UserInfoStart { get { return this.Region288; } }
        internal uint[] UserInfoChecksum { get { return this.Region300; } }
        internal uint[] ChannelInfoStart { get { return this.Region049; } }
        internal uint[] ChannelInfoChecksum { get { return this.Region283; } }
        internal uint[] BatteryCapacityAddress { get { return this.Region065; } }
        internal uint[] RatedCapacityAddress { get { return this.Region063; } }
        // Weak: the 4-byte currents after the battery date and drain.
        internal uint[] SleepCurrentRange { get { return this.Region320; } }
        internal uint[] ActiveCurrentRange { get { return this.Region321; } }
        // CalibrationReaderBase.11.cs
        internal uint[] LastReadingRange { get { return this.Region143; } }
        internal uint[] StartReadingRange { get { return this.Region274; } }
        // Firmware 9 to 11 read the image up to the day records.
        internal uint[] RecordMemorySize { get { return this.Region090; } }
        // Weak: firmware 9 and up, 4-byte time at register 2 and the record time after it.
        internal uint[] CurrentTimeRange { get { return this.Region237; } }
        internal uint[] LastRecordTimeRange { get { return this.Region238; } }
        // Firmware 12: the 6-byte date at register 0.
        internal uint[] StartTimeRange { get { return this.Region224; } }
        // The 0x570-byte block read after padding to 0x800: 2048 to 3439.
        internal uint[] ExtendedDataAddress { get { return this.Region189; } }
        internal readonly uint[] ChecksumRegisterA = new uint[2];
        internal readonly uint[] ChecksumRegisterB = new uint[2];
        // CalibrationReaderBase.14.cs
        // Count and index bytes before the 30 x 8-byte day ring (Region090), fw 5 and extended map.
        internal uint[] DayStatsCountAddress { get { return this.Region082; } }
        internal uint[] DayStatsIndexAddress { get { return this.Region194; } }
        internal uint[] CodePageAddress { get { return this.Region183; } }
        internal uint[] RecordLayout { get { return this.Region154; } }
        internal readonly uint[] EndPointerAddress = new uint[2];
        internal readonly uint[] SavedEndPointerAddress = new uint[2];
        internal readonly uint[] ReadPointerAddress = new uint[2];
        internal readonly uint[] PrimaryBlockCountAddress = new uint[2];
        internal readonly uint[] SecondaryBlockCountAddress = new uint[2];
        // DraveFenHandle.3.cs
        // Checksum words: config (ReadResponse), start and stop (GetDeviceData bytes 2-3 and 6-7;
        // firmware 2 stop at 128), firmware 12 read and write commands, firmware 8 WiFi payload.
        internal uint[] AlarmHighAddress { get { return this.Region315; } }
        internal uint[] AlarmLowAddress { get { return this.Region282; } }
        internal uint[] SecondaryLimitAddress { get { return this.Region300; } }
        internal uint[] HaxoLimitAddress { get { return this.Region105; } }
        internal uint[] CalibrationInAddress { get { return this.Region283; } }
        internal uint[] CalibrationOutAddress { get { return this.Region301; } }
        internal uint[] HumidityCalibrationAddress { get { return this.Region336; } }
        // The only region the firmware 247 profile sets.
        internal uint[] FileChannelAddress { get { return this.Region240; } }
        // CalibrationReaderBase.4.cs
        internal uint[] CalibrationHeaderAddress { get { return this.Region192; } }
        internal uint[] CalibrationTableAddress { get { return this.Region050; } }
        internal uint[] ConversionTableAddress { get { return this.Region046; } }
        internal uint[] StepRange { get { return this.Region074; } }
        internal uint[] CalCountRange { get { return this.Region304; } }
        internal uint[] MaxValueRange { get { return this.Region070; } }
        internal uint[] MinValueRange { get { return this.Region278; } }
        // DraveFen.SDK.DraveFenIO.Product.cs
        // Status byte, interval byte, start-delay word, the register-run status byte, config CRC.
        internal uint[] Sensor1ConfigAddress { get { return this.Region175; } }
        internal uint[] LoggingIntervalAddress { get { return this.Region156; } }
        internal uint[] DelayedStartAddress { get { return this.Region276; } }
        internal uint[] LogMessageAddress { get { return this.Region223; } }
        internal uint[] ChannelAlarmsAddress { get { return this.Region315; } }
        // Weak: the 4-byte start offset.
        internal uint[] OffsetStartAddress { get { return this.Region274; } }
        internal readonly uint[] LoggingControlAddress = new uint[2];
        // DraveFenHandle.4.cs
        // The same blocks as DraveFenHandle.cs: channel info (15 bytes read on a version 5 channel,
        // product ID at bytes 11-12), 6-byte info block at Region083 or Region101; firmware 9 to 11
        // product byte; firmware 12 reads 5 bytes from 31 with the product ID in bytes 1-2.
        internal uint[] ChannelInfoSection { get { return this.Region142; } }
        internal uint[] InformationSection { get { return this.Region083; } }
        internal uint[] InformationSecondSection { get { return this.Region101; } }
        internal uint[] LPAddr { get { return this.Region216; } }
        internal uint[] ExtendedInfoSection { get { return this.Region097; } }
        internal uint[] PasswordLocation { get { return this.Region198; } }
        internal uint[] PasswordCodePageLocation { get { return this.Region183; } }
        // CalibrationReaderBase.2.cs
        // The calibration header: its count nibble is the 9 or 10 the check accepts.
        internal uint[] MeasurementSize { get { return this.Region192; } }
        internal uint[] MaximumStartsAllowed { get { return this.Region317; } }
        internal readonly uint[] CurrentDateAndTime = new uint[2];
        internal readonly uint[] L = new uint[2];
        internal readonly uint[] LastCalibrationADCSystemAddress = new uint[2];
        internal readonly uint[] MainLogPointerAddressBank0 = new uint[2];
        internal readonly uint[] MainLogPointerAddressBank1 = new uint[2];
        // CalibrationReaderBase.12.cs
        // DA control bytes 1 to 3: Region094 (firmware 8) and the byte views Region313/Region314 of
        // Region045.
        internal uint[] DAControl1Address { get { return this.Region094; } }
        internal uint[] DAControl2Address { get { return this.Region313; } }
        internal uint[] DAControl3Address { get { return this.Region314; } }
        internal uint[] DataFlagsAddress { get { return this.Region085; } }
        internal uint[] ChannelIdAddress { get { return this.Region097; } }
        internal uint[] MaxStartsAddress { get { return this.Region317; } }
        // DraveFenHandle.cs
        // Firmware 1, 3, 5: 6 bytes from Region083 (product nibble, format byte at 2, data flags at
        // 3, sensor byte at 5); firmware 2 has no Region083 and starts at Region101. Firmware 6 to
        // 8: 15 bytes from Region142, product ID at bytes 11-12 (Region216). Firmware 9 to 11:
        // 1-byte ID.
        internal uint[] IdentityReport { get { return this.Region083; } }
        internal uint[] AltIdentityReport { get { return this.Region101; } }
        internal uint[] ConfigReport { get { return this.Region142; } }
        internal uint[] ProductReport { get { return this.Region216; } }
        // 5 bytes in every map: 4 bytes plus 2 digits, as both callers decode it.
        internal uint[] SerialReport { get { return this.Region199; } }
        // CalibrationReaderBase.15.cs
        // Firmware 2 keeps the temperature and humidity dates at 131 and 162 and the humidity CRC
        // at 128; the others keep the date word Region076.
        internal uint[] CalibrationDateAddress { get { return this.Region076[1] != 0 ? this.Region076 : this.Region290; } }
        internal uint[] SecondaryCalibrationDateAddress { get { return this.Region131; } }
        internal uint[] StopCommandAddress { get { return this.Region105; } }
        // The second run of the extended map, written from 2048 up to 3440.
        internal uint[] RapidAreaAddress { get { return this.Region189; } }
        internal readonly uint[] PageEraseAddress = new uint[2];
        // DraveFenHandle.cs (root)
        // {log start, record size}: 2-byte records, 4 for the 2-channel firmware 2 and level 12.
        internal uint[] LogLayout { get { return this.Region154; } }
        // Firmware 1, 3, 5 read 6 bytes from Region083, firmware 2 from Region101; the data flags
        // byte (bit 4 = LEASED_TRIPS) lies inside them, and is read alone for firmware 6 to 8 and
        // 12.
        internal uint[] StatusLocation { get { return this.Region083; } }
        internal uint[] FallbackStatusLocation { get { return this.Region101; } }
        internal uint[] FlagsLocation { get { return this.Region085; } }
        // Firmware 8: the 30 x 8-byte day ring from 1000 ends at 1240, where Region308 starts.
        internal uint[] ExtendedLayout { get { return this.Region308; } }
        // DraveFenHandle.2.cs
        // As DraveFenHandle.5.cs; header byte 4 = the status byte.
        internal uint[] Capabilities { get { return this.Region216; } }
        internal uint[] DRevolutionLookup { get { return this.Region083; } }
        internal uint[] TemperatureIndexLookup { get { return this.Region101; } }
        internal uint[] ErrorDetectLookup { get { return this.Region175; } }
        // CalibrationReaderBase.9.cs
        internal uint[] MemoryLayout { get { return this.Region154; } }
        // The stored CRC of ReadResponse.
        internal uint[] SignatureOffset { get { return this.Region315; } }
        internal readonly uint[] TimestampHighOffset = new uint[2];
        internal readonly uint[] TimestampRange = new uint[2];
        // McfDevices30.cs
        // Weak: the lease word of the firmware 4 map.
        internal uint[] LeaseRange { get { return this.Region217; } }
        internal readonly uint[] BatteryThresholdAddress = new uint[2];
        internal readonly uint[] HoldoffAddress = new uint[2];
        // DraveFenHandle.5.cs
        // The file loader repeats ReadDevice: product byte or word (Region216), else the 6-byte
        // block at Region083 or Region101, whose byte is also the firmware 1 variant.
        internal uint[] fp_ProductID { get { return this.Region216; } }
        internal uint[] fp_ExtendedProductID { get { return this.Region083; } }
        internal uint[] fp_BootCode_appRun { get { return this.Region101; } }
        // CalibrationReaderBase.6.cs
        internal uint[] RecalibrationFlagAddresses { get { return this.Region192; } }
        // Firmware 2: bits 0x40 and 0x80 of the humidity calibration version byte.
        internal uint[] AlternateFlagAddresses { get { return this.Region102; } }
        // DraveFenHandle.6.cs
        internal uint[] AddressSize { get { return this.Region199; } }
        // CalibrationReaderBase.10.cs
        internal uint[] Parameters { get { return this.Region154; } }
        // DeviceFileFormat.cs
        internal readonly uint[] ReverseRangeBounds = new uint[2];
    }
}
