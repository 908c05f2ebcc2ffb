namespace Devices
{
    partial class FirmwareProfile
    {
        // Named views of the regions for UsricDevice (firmware 4), AlertSettingsMapper (firmware 6,
        // 7, 8 and 12), LoggerDevice (firmware 5), HaxoLoggerDevice (firmware 2) and the
        // calibration writer shared by every generation.

        // Alert groups of LoadExtendedMap: Region001 to Region022 hold six control, delay and
        // threshold groups of the main sensor (1 + 1 + 2 bytes below level 5, 1 + 2 + 2 from level
        // 5); only the higher layout sets the fifth and sixth groups, so a zero sixth control
        // address marks the two-alert layout. Region023 to Region044 repeat them for the second
        // sensor from 1249.
        internal uint[] AlertControlAddr1 { get { return this.Region001; } }
        internal uint[] AlertControlAddr2 { get { return this.Region005; } }
        internal uint[] AlertControlAddr3 { get { return this.Region009; } }
        internal uint[] AlertControlAddr4 { get { return this.Region013; } }
        internal uint[] AlertControlAddr5 { get { return this.Region017; } }
        internal uint[] AlertControlAddr6 { get { return this.Region020; } }
        internal uint[] AlertDelayAddr1 { get { return this.Region002; } }
        internal uint[] AlertDelayAddr2 { get { return this.Region006; } }
        internal uint[] AlertDelayAddr3 { get { return this.Region010; } }
        internal uint[] AlertDelayAddr4 { get { return this.Region014; } }
        internal uint[] AlertDelayAddr5 { get { return this.Region018; } }
        internal uint[] AlertDelayAddr6 { get { return this.Region021; } }
        internal uint[] AlertThresholdAddr1 { get { return this.Region003; } }
        internal uint[] AlertThresholdAddr2 { get { return this.Region007; } }
        internal uint[] AlertThresholdAddr3 { get { return this.Region011; } }
        internal uint[] AlertThresholdAddr4 { get { return this.Region015; } }
        internal uint[] AlertThresholdAddr5 { get { return this.Region019; } }
        internal uint[] AlertThresholdAddr6 { get { return this.Region022; } }
        internal uint[] Sensor2AlertControlAddr1 { get { return this.Region023; } }
        internal uint[] Sensor2AlertControlAddr2 { get { return this.Region027; } }
        internal uint[] Sensor2AlertControlAddr3 { get { return this.Region031; } }
        internal uint[] Sensor2AlertControlAddr4 { get { return this.Region035; } }
        internal uint[] Sensor2AlertControlAddr5 { get { return this.Region039; } }
        internal uint[] Sensor2AlertControlAddr6 { get { return this.Region042; } }
        internal uint[] Sensor2AlertDelayAddr1 { get { return this.Region024; } }
        internal uint[] Sensor2AlertDelayAddr2 { get { return this.Region028; } }
        internal uint[] Sensor2AlertDelayAddr3 { get { return this.Region032; } }
        internal uint[] Sensor2AlertDelayAddr4 { get { return this.Region036; } }
        internal uint[] Sensor2AlertDelayAddr5 { get { return this.Region040; } }
        internal uint[] Sensor2AlertDelayAddr6 { get { return this.Region043; } }
        internal uint[] Sensor2AlertThresholdAddr1 { get { return this.Region025; } }
        internal uint[] Sensor2AlertThresholdAddr2 { get { return this.Region029; } }
        internal uint[] Sensor2AlertThresholdAddr3 { get { return this.Region033; } }
        internal uint[] Sensor2AlertThresholdAddr4 { get { return this.Region037; } }
        internal uint[] Sensor2AlertThresholdAddr5 { get { return this.Region041; } }
        internal uint[] Sensor2AlertThresholdAddr6 { get { return this.Region044; } }
        internal uint[] AlertControlAddress0 { get { return this.Region001; } }
        internal uint[] AlertControlAddress1 { get { return this.Region005; } }
        internal uint[] AlertControlAddress2 { get { return this.Region009; } }
        internal uint[] AlertControlAddress3 { get { return this.Region013; } }
        internal uint[] AlertControlAddress4 { get { return this.Region017; } }
        internal uint[] AlertControlAddress5 { get { return this.Region020; } }
        internal uint[] AlertDelayAddress0 { get { return this.Region002; } }
        internal uint[] AlertDelayAddress1 { get { return this.Region006; } }
        internal uint[] AlertDelayAddress2 { get { return this.Region010; } }
        internal uint[] AlertDelayAddress3 { get { return this.Region014; } }
        internal uint[] AlertDelayAddress4 { get { return this.Region018; } }
        internal uint[] AlertDelayAddress5 { get { return this.Region021; } }
        internal uint[] AlertThresholdAddress0 { get { return this.Region003; } }
        internal uint[] AlertThresholdAddress1 { get { return this.Region007; } }
        internal uint[] AlertThresholdAddress2 { get { return this.Region011; } }
        internal uint[] AlertThresholdAddress3 { get { return this.Region015; } }
        internal uint[] AlertThresholdAddress4 { get { return this.Region019; } }
        internal uint[] AlertThresholdAddress5 { get { return this.Region022; } }
        internal uint[] AlertControl2Address0 { get { return this.Region023; } }
        internal uint[] AlertControl2Address1 { get { return this.Region027; } }
        internal uint[] AlertControl2Address2 { get { return this.Region031; } }
        internal uint[] AlertControl2Address3 { get { return this.Region035; } }
        internal uint[] AlertControl2Address4 { get { return this.Region039; } }
        internal uint[] AlertControl2Address5 { get { return this.Region042; } }
        internal uint[] AlertDelay2Address0 { get { return this.Region024; } }
        internal uint[] AlertDelay2Address1 { get { return this.Region028; } }
        internal uint[] AlertDelay2Address2 { get { return this.Region032; } }
        internal uint[] AlertDelay2Address3 { get { return this.Region036; } }
        internal uint[] AlertDelay2Address4 { get { return this.Region040; } }
        internal uint[] AlertDelay2Address5 { get { return this.Region043; } }
        internal uint[] AlertThreshold2Address0 { get { return this.Region025; } }
        internal uint[] AlertThreshold2Address1 { get { return this.Region029; } }
        internal uint[] AlertThreshold2Address2 { get { return this.Region033; } }
        internal uint[] AlertThreshold2Address3 { get { return this.Region037; } }
        internal uint[] AlertThreshold2Address4 { get { return this.Region041; } }
        internal uint[] AlertThreshold2Address5 { get { return this.Region044; } }
        // StopLogging writes the status bits back to byte 8 of the register run (Region236 at 8
        // in LoadExtendedMap); the second write, firmware 7 and up only, goes to the register
        // only that map sets (Region243 at 32).
        internal uint[] MiscSettingAddr { get { return this.Region236; } }
        internal uint[] Str_Addr { get { return this.Region243; } }

        // Firmware 4 groups are 1 + 2 + 2 + 2 bytes from 162: control, delay, then Region004 (the
        // raw ADC word, used only here) before the threshold.
        internal uint[] AlertControl1Register { get { return this.Region001; } }
        internal uint[] AlertControl2Register { get { return this.Region005; } }
        internal uint[] AlertControl3Register { get { return this.Region009; } }
        internal uint[] AlertControl4Register { get { return this.Region013; } }
        internal uint[] AlertDelay1Register { get { return this.Region002; } }
        internal uint[] AlertDelay2Register { get { return this.Region006; } }
        internal uint[] AlertDelay3Register { get { return this.Region010; } }
        internal uint[] AlertDelay4Register { get { return this.Region014; } }
        internal uint[] AlertRaw1Register { get { return this.Region004; } }
        internal uint[] AlertRaw2Register { get { return this.Region008; } }
        internal uint[] AlertRaw3Register { get { return this.Region012; } }
        internal uint[] AlertRaw4Register { get { return this.Region016; } }
        internal uint[] AlertThreshold1Register { get { return this.Region003; } }
        internal uint[] AlertThreshold2Register { get { return this.Region007; } }
        internal uint[] AlertThreshold3Register { get { return this.Region011; } }
        internal uint[] AlertThreshold4Register { get { return this.Region015; } }
        // Firmware 4 header (register 3, low byte first), laid out as DeviceStatus decodes it five
        // bytes on: status at 0, flags 1, log pointer 6, logs remaining 8, two 4-byte times at
        // 10 and 14, start pointer 20; Region197 at 32 closes it. Region233 and Region234 are the
        // adjacent checksum bytes (low first here, high first in the firmware 1 to 5 registers).
        internal uint[] StatusRegister { get { return this.Region277; } }
        internal uint[] HeaderFlagsRegister { get { return this.Region175; } }
        internal uint[] StopPointerRegister { get { return this.Region150; } }
        internal uint[] ReadingsWrittenRegister { get { return this.Region157; } }
        internal uint[] ClockTimeRegister { get { return this.Region143; } }
        internal uint[] ConfigTimeRegister { get { return this.Region274; } }
        internal uint[] StartPointerRegister { get { return this.Region158; } }
        internal uint[] ConfigBlockRegister { get { return this.Region263; } }
        internal uint[] PasswordLengthRegister { get { return this.Region058; } }
        internal uint[] UserInfoLengthRegister { get { return this.Region221; } }
        internal uint[] UserInfoHeaderRegister { get { return this.Region118; } }
        internal uint[] ReservedRegister1 { get { return this.Region112; } }
        internal uint[] ReservedRegister2 { get { return this.Region307; } }
        internal uint[] HeaderRegister { get { return this.Region197; } }
        internal uint[] SegmentChecksumRegister { get { return this.Region197; } }
        internal uint[] FullChecksumLowRegister { get { return this.Region233; } }
        internal uint[] FullChecksumHighRegister { get { return this.Region234; } }
        internal uint[] StopCommandRegister { get { return this.Region242; } }
        // Region154 is {first reading address, reading size}: 2 bytes, 4 for level 12 and for the
        // firmware 2 temperature and humidity pair.
        internal uint[] ReadingLayout { get { return this.Region154; } }
        // Firmware 4 memory: the calibration block 64 to 125 closes with Region282 at 126, which
        // is rewritten after the button byte in that block changes; the settings words 128 to 135
        // close with Region045 at 136 (the checksum the device-time write stores); password 16
        // bytes and user info 46 bytes (UserInfoBytes) from 192. Region085 is the data-flags byte
        // (the handle reads flags two bytes into the status location). Region313 is not set for
        // firmware 4, which the caller's zero check expects. The auth, lease, code page, control
        // and time-zone bytes are placed by the order of the config run only.
        internal uint[] ReadingsConfigRegister { get { return this.Region306; } }
        internal uint[] EndIndexRegister { get { return this.Region149; } }
        internal uint[] StartStatusRegister { get { return this.Region276; } }
        internal uint[] LogIntervalRegister { get { return this.Region156; } }
        internal uint[] DeviceTimeRegister { get { return this.Region045; } }
        internal uint[] StartDelayRegister { get { return this.Region275; } }
        internal uint[] StartDateRegister { get { return this.Region086; } }
        internal uint[] ConfigChecksumRegister { get { return this.Region282; } }
        internal readonly uint[] DAControlHighRegister = new uint[2];
        internal uint[] DAControlLowRegister { get { return this.Region314; } }
        internal uint[] DataFlagsRegister { get { return this.Region085; } }
        internal uint[] LControlRegister { get { return this.Region144; } }
        internal uint[] UtcOffsetRegister { get { return this.Region299; } }
        internal uint[] ButtonPushRegister { get { return this.Region264; } }
        internal uint[] LogIntervalCodeRegister { get { return this.Region097; } }
        internal uint[] AuthRegister { get { return this.Region140; } }
        internal uint[] AuthDefaultRegister { get { return this.Region138; } }
        internal uint[] LeaseRegister { get { return this.Region217; } }
        internal uint[] PasswordRegister { get { return this.Region198; } }
        internal uint[] UserInfoRegister { get { return this.Region333; } }
        internal uint[] CalInfoRegister { get { return this.Region334; } }
        internal uint[] CalInstallKeyRegister { get { return this.Region078; } }
        internal uint[] CalDataRegister { get { return this.Region295; } }

        // Calibration block (Region048 to Region076, checksum Region282) and conversion table
        // (Region288 to Region046, checksum Region300): point count byte, 4-byte points, then the
        // correction count, install key and 3-byte corrections (5 slots = 15 bytes, 4 for firmware
        // 5 = 12). Firmware 2 lacks the date and point count (Region076, Region192) and keeps its
        // corrections at Region334. Region064 then Region063 are the firmware 5 battery bytes.
        internal uint[] CalCheckRegister { get { return this.Region282; } }
        internal uint[] AdcCalCountRegister { get { return this.Region048; } }
        internal uint[] CalPointCountRegister { get { return this.Region192; } }
        internal uint[] CalPointsRegister { get { return this.Region050; } }
        internal uint[] BatteryTempcoRegister { get { return this.Region064; } }
        internal uint[] BatteryCalCountRegister { get { return this.Region063; } }
        internal uint[] CalDateRegister { get { return this.Region076; } }
        internal uint[] LegacyCorrectionRegister { get { return this.Region334; } }
        internal uint[] ConversionPointCountRegister { get { return this.Region195; } }
        internal uint[] ConversionCalCountRegister { get { return this.Region304; } }
        internal uint[] ConversionPointsRegister { get { return this.Region046; } }
        internal uint[] ConversionCheckRegister { get { return this.Region300; } }
        // Firmware 2 humidity calibration: table control byte 164, then two sets of seven words
        // from 165 (calibration temperature, then low, high and RH as ADC and temperature pairs).
        // The version byte at 130 lies outside both checked blocks, since it is written last.
        internal uint[] CalControlRegister { get { return this.Region102; } }
        internal uint[] TableControlRegister { get { return this.Region134; } }
        internal uint[] HumidityCalDateRegister { get { return this.Region131; } }
        internal uint[] HumidityCheckRegister { get { return this.Region105; } }
        internal uint[] HumidityCalTemp1Register { get { return this.Region266; } }
        internal uint[] Humidity1LowAdcRegister { get { return this.Region248; } }
        internal uint[] Humidity1LowTempRegister { get { return this.Region254; } }
        internal uint[] Humidity1HighAdcRegister { get { return this.Region249; } }
        internal uint[] Humidity1HighTempRegister { get { return this.Region255; } }
        internal uint[] Humidity1RhAdcRegister { get { return this.Region250; } }
        internal uint[] Humidity1RhTempRegister { get { return this.Region256; } }
        internal uint[] HumidityCalTemp2Register { get { return this.Region267; } }
        internal uint[] Humidity2LowAdcRegister { get { return this.Region251; } }
        internal uint[] Humidity2LowTempRegister { get { return this.Region257; } }
        internal uint[] Humidity2HighAdcRegister { get { return this.Region252; } }
        internal uint[] Humidity2HighTempRegister { get { return this.Region258; } }
        internal uint[] Humidity2RhAdcRegister { get { return this.Region253; } }
        internal uint[] Humidity2RhTempRegister { get { return this.Region259; } }
        // Registers written back from a file: the firmware 1 to 3 run from 16 to 55. Maps whose
        // register run starts at 0 lack both, so nothing is written there.
        internal uint[] RegisterBlockStart { get { return this.Region245; } }
        internal uint[] LastRegisterBlock { get { return this.Region220; } }

        // Firmware 5: alarm 1 (upper) and alarm 2 (lower) are the groups at 57 and 61; firmware 9
        // and 10 have no Region001 group and keep their slots at Region111 and Region117 (1-byte
        // control at 790, 2-byte delay and threshold at 776 and 774).
        internal uint[] Alarm1Control { get { return this.Region001[1] != 0 ? this.Region001 : this.Region111; } }
        internal uint[] Alarm1Delay { get { return this.Region001[1] != 0 ? this.Region002 : this.Region112; } }
        internal uint[] Alarm1Threshold { get { return this.Region001[1] != 0 ? this.Region003 : this.Region113; } }
        internal uint[] Alarm2Control { get { return this.Region001[1] != 0 ? this.Region005 : this.Region117; } }
        internal uint[] Alarm2Delay { get { return this.Region001[1] != 0 ? this.Region006 : this.Region118; } }
        internal uint[] Alarm2Threshold { get { return this.Region001[1] != 0 ? this.Region007 : this.Region119; } }
        // Register block: config 16 to 31 (the forced read takes 16 bytes from 16, and the status
        // request and switch-on write put 128 at 31), clock second, minute, hour and weekday at
        // 160 to 163, channel block to 239.
        internal uint[] ConfigStart { get { return this.Region245; } }
        internal uint[] ConfigEnd { get { return this.Region235; } }
        internal uint[] SwitchOnCount { get { return this.Region235; } }
        internal uint[] Date_Time { get { return this.Region228; } }
        internal uint[] ClockMinute { get { return this.Region227; } }
        internal uint[] ClockHour { get { return this.Region226; } }
        internal uint[] ChannelEnd { get { return this.Region230; } }
        internal uint[] TSIntControl { get { return this.Region240; } }
        internal uint[] ProductLayout { get { return this.Region232; } }
        // Memory CRCs: the calibration block (130 to 191, stored at 128) and the conversion table
        // (192 to 445, stored at 446). The alarm CRC at 126 covers 16 to 35, 57 to 125 and the
        // format-dependent tail at 697 to 702 (min/max, two custom characters, day alarm).
        internal uint[] LayoutStart { get { return this.Region048; } }
        internal uint[] LayoutEnd { get { return this.Region076; } }
        internal uint[] CRC { get { return this.Region282; } }
        internal uint[] PasswordLayout { get { return this.Region288; } }
        internal uint[] PasswordCRC { get { return this.Region300; } }
        internal uint[] AlarmBlockStart { get { return this.Region199; } }
        internal uint[] AlarmBlockEnd { get { return this.Region097; } }
        internal uint[] AlarmBlock2Start { get { return this.Region097; } }
        internal uint[] AlarmBlock2End { get { return this.Region149; } }
        internal uint[] AlarmCRC { get { return this.Region315; } }
        internal uint[] MinMaxControl { get { return this.Region325; } }
        internal uint[] CustomChar1 { get { return this.Region309; } }
        internal uint[] CustomChar2 { get { return this.Region310; } }
        internal uint[] DayAlarmIndications { get { return this.Region087; } }
        internal uint[] DayAlarmHour { get { return this.Region088; } }
        internal uint[] DayAlarmMinute { get { return this.Region089; } }
        // Password is the 6-byte field the format upgrade clears, Region085 the data flags; the
        // format byte is byte 12, which the handle reads as the firmware 1 variant (Region297
        // there, Region056 in firmware 3 and 5).
        internal uint[] Password { get { return this.Region198; } }
        internal uint[] SGControl { get { return this.Region085; } }
        internal uint[] PasswordInfoControl { get { return this.Region056; } }
        internal uint[] ADC { get { return this.Region063; } }
        internal uint[] VersionToggle { get { return this.Region181; } }

        // Firmware 2: alarm control 57, delays 58 and 59, alert words 60 and 62, humidity delays
        // 64 and 65, humidity alerts 66 and 68, and the ADC words 82 to 89. The config checksum at
        // 126 covers 16 to 30, 57 to 125 and the info block from 31. The humidity block 131 to 151
        // (its install key last) is checked at 128 together with the extra block 161 to 192; the
        // temperature block from 195 (count, key, 3-byte points) is checked at 193 and runs to
        // the readings at 240.
        internal uint[] AlarmControl { get { return this.Region055; } }
        internal uint[] ConsAlarmDelay { get { return this.Region294; } }
        internal uint[] NonConsAlarmDelay { get { return this.Region293; } }
        internal uint[] AlarmUpper { get { return this.Region312; } }
        internal uint[] AlarmLower { get { return this.Region303; } }
        internal uint[] HumConsAlarmDelay { get { return this.Region108; } }
        internal uint[] HumNonConsAlarmDelay { get { return this.Region107; } }
        internal uint[] HumAlarmUpper { get { return this.Region136; } }
        internal uint[] HumAlarmLower { get { return this.Region122; } }
        internal uint[] AlarmUpperAdc { get { return this.Region311; } }
        internal uint[] AlarmLowerAdc { get { return this.Region302; } }
        internal uint[] HumAlarmUpperAdc { get { return this.Region135; } }
        internal uint[] HumAlarmLowerAdc { get { return this.Region121; } }
        internal uint[] ConfigChecksum { get { return this.Region315; } }
        internal uint[] InfoBlock { get { return this.Region097; } }
        internal uint[] InfoBlock2 { get { return this.Region276; } }
        internal uint[] InfoBlock3 { get { return this.Region306; } }
        internal uint[] FormatVersionAddress { get { return this.Region297; } }
        internal uint[] FirmwareVersion { get { return this.Region218; } }
        internal uint[] HumChecksum { get { return this.Region105; } }
        internal uint[] HumCalStart { get { return this.Region290; } }
        internal uint[] HumCalEnd { get { return this.Region132; } }
        internal uint[] HumCalDate { get { return this.Region131; } }
        internal uint[] CalExtraStart { get { return this.Region133; } }
        internal uint[] CalExtraEnd { get { return this.Region259; } }
        internal uint[] TempChecksum { get { return this.Region282; } }
        internal uint[] TempCalStart { get { return this.Region334; } }
        internal uint[] TempCalEnd { get { return this.Region154; } }
        internal uint[] TempCalDate { get { return this.Region290; } }
        internal uint[] CalKeyAddress { get { return this.Region078; } }
        internal uint[] CalPoints { get { return this.Region295; } }
    }
}
