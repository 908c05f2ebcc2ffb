/*
 * Decodes and rebuilds the memory image of a logger with a single temperature sensor, layered on
 * CalibrationReaderBase. Each field is found through a FirmwareProfile address pair: start at [0],
 * byte length or record size at [1]. Fields are read from RawData with GetByteRange and
 * ByteConverter, and raw ADC words become temperatures through CalibrationSets[0]. ParseResponse
 * fills the product info, then SetupTemperatureSensor adds that calibration set and checks the
 * stored checksum, then ReadAlertSettings runs; SetDacControl, DecodeReadings and
 * UpdateReadingCount decode day statistics, readings and timing from the same RawData.
 * OnConfigure, BuildOutputBuffer, WriteRegisters and EncodeRequest go the other way, and
 * HeaderBytes[3] equal to 0x01 decides whether StopLogging acts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using FTD2XX_NET;

namespace Devices
{
    /// <summary>
    /// Implements ISO module specific methods
    /// </summary>
    internal class TicDevice2 : CalibrationReaderBase
    {
        #region CONSTRUCTOR
        /// <summary>
        /// Constructor sets ISO module specific command data
        /// </summary>
        internal TicDevice2()
        {
            // PreInitialize runs before InitializeDefaults so the defaults set here are the last
            // ones written. UpperTempLimit and LowerTempLimit are copied later into the sensor's
            // rated range by SetupTemperatureSensor.
            PreInitialize();
            InitializeDefaults();
            ProductName = ResourceStrings.GetString(2956);
            DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.IS0TAG;
            DeviceModel = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.IS0TAG;
            LowerTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_TICT;
            UpperTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;
        }
        #endregion CONSTRUCTOR
        #region METHODS

        /// <summary>
        /// Sets logging limits and USB/BT data transfer size
        /// </summary>
        protected sealed override void InitializeDefaults()
        {
            // Intervals are in milliseconds, the same unit ParseResponse produces when it
            // multiplies the stored minute values by 60000.
            MinLogInterval = 300000; // 5 min
            MaxLogInterval = 900000; // 15 min
            MaxRecordDelay = 15300; // 15300 hours - 637 days
            PasswordBytes = 6;
            UserInfoBytes = 38;
            ChannelInfoBytes = 10;
            MaxBuffer = 540;
            MaxTransmit = 45;
            MaxReceive = 45;
        }
        /// <summary>
        /// Does product require data to be streamlined when mapping memory
        /// </summary>
        /// <returns></returns>
        protected override bool SupportsBulkRead()
        {
            // Returns a constant, so this product always reports bulk reading as supported.
            return true;
        }
        /// <summary>
        /// Sets data transfer length
        /// </summary>
        internal override void ApplyFirmwareLimits()
        {
            // Restores the same 45-byte transfer sizes that InitializeDefaults sets, so applying
            // firmware limits never changes them for this product.
            MaxTransmit = 45;
            MaxReceive = 45;
        }
        /// <summary>
        /// Sets up the temperature sensor from calibration and alert data
        /// </summary>
        /// <param name="cuser_info"></param>
        /// <param name="cnv"></param>
        /// <returns></returns>
        private DraveFen.SDK.DraveFenIO.ERROR_CODES SetupTemperatureSensor(ref DraveFen.SDK.DraveFenIO.ProductInfo cuser_info, FirmwareProfile cnv)
        {
            // Starts as SUCCESS and is only ever overwritten with CALIBRATION; later steps still
            // run after a failure, so the sensor is always added and the last failing check
            // decides nothing more than the returned code.
            DraveFen.SDK.DraveFenIO.ERROR_CODES ret = DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
            #region TIC-T ISO Master Template - Short Lifetime Temperature Recorders (SLTR)

            // Each call appends another ThermistorCalibration, while every lookup in this class
            // uses index 0, so the first set added is the one all conversions use.
            CalibrationSets.Add(new ThermistorCalibration());

            #endregion TIC-T ISO Master Template - Short Lifetime Temperature Recorders (SLTR)
            #region SENSOR 1

            // Identifier 0 is the only sensor this product builds, which is why every decode
            // method reads alert and stats data for SENSOR_1 only.
            DraveFen.SDK.DraveFenIO.ProductSensor tempsensor = new DraveFen.SDK.DraveFenIO.ProductSensor();
            tempsensor.Identifier = 0;                    // Temperature
            tempsensor.NumDecimalPoints = 2;
            tempsensor.MaxConsecAlertDelay = 12960;
            tempsensor.MaxNonConsecAlertDelay = 12960;
            // The rated range comes from the constructor's temperature limits, while the working
            // limits below come from the calibration table.
            tempsensor.UpperRated = (int)UpperTempLimit;
            tempsensor.LowerRated = (int)LowerTempLimit;
            tempsensor.DeviceType = DraveFen.SDK.DraveFenIO.SENSOR_TYPE.TEMPERATURE;
            tempsensor.MeasurementUnits = DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS;

            // check TIC/TICT calibration
            if (!CanStart(cnv)) {
                // CanStart has just compared the stored checksum with one computed from the start
                // command bytes; a mismatch reaches this branch.
                if (!CalibrationFixDisabled) {
                    // In this class TryReadCalibration always returns false, so a checksum
                    // mismatch with the fix enabled still ends in CALIBRATION.
                    if (!TryReadCalibration(cnv, 0)) { // 0 SRIC Master 2, calibration in °F
                        ret = DraveFen.SDK.DraveFenIO.ERROR_CODES.CALIBRATION;
                    }
                } else {
                    // With the fix disabled there is no recovery attempt and a mismatch goes
                    // straight to CALIBRATION.
                    ret = DraveFen.SDK.DraveFenIO.ERROR_CODES.CALIBRATION;
                }
            }
            // Runs whether or not the checksum matched, so the calibration table is loaded even
            // when the method will report a calibration error.
            if (!LoadCalibrationTable(cnv, 0)) { // 0 SRIC Readings, calibration in °F
                ret = DraveFen.SDK.DraveFenIO.ERROR_CODES.CALIBRATION;
            }

            // set upper and lower temperature limit based on calibration in °F
            tempsensor.UpperLimit = SensorMath.ConvertTemperature(
                CalibrationSets[0].CalibrationItems[0].Temperature,
                DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT,
                DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, 3);
            // The upper limit comes from the first calibration item and the lower limit from the
            // last, so the table is expected in descending temperature order; values are stored in
            // Fahrenheit and converted to Celsius with 3 decimals, and an empty item list would
            // make the indexing throw.
            tempsensor.LowerLimit = SensorMath.ConvertTemperature(
                CalibrationSets[0].CalibrationItems[
                CalibrationSets[0].CalibrationItems.Count - 1].Temperature,
                DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT,
                DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, 3);

            // Limits are initialized after the table is loaded; doing it earlier would work from
            // an empty or stale table.
            if (!CalibrationSets[0].InitializeLimits()) {
                ret = DraveFen.SDK.DraveFenIO.ERROR_CODES.CALIBRATION;
            }
            // Must come after the calibration set is loaded, because ReadSensor converts the raw
            // alert words through CalibrationSets[0].
            ReadSensor(cnv, ref tempsensor); // Alert settings for SENSOR_1

            // Either alert status marks the sensor as in alarm; this is a plain assignment, so it
            // replaces any flags the sensor already had before the trigger bits are ORed in below.
            if ((AlertStatus.HasFlag(DeviceFlags2.Present)) ||
                (AlertStatus.HasFlag(DeviceFlags2.Dirty))) {
                tempsensor.AlarmFlags = DraveFen.SDK.DraveFenIO.ALARM_FLAGS.IN_ALARM;
            }
            // Present maps to the second alarm trigger only.
            if (AlertStatus.HasFlag(DeviceFlags2.Present)) { // ALERT2
                tempsensor.AlarmFlags |= DraveFen.SDK.DraveFenIO.ALARM_FLAGS.ALARM2_TRIG;
            }
            // Dirty maps to the first alarm and also marks it as a high alarm.
            if (AlertStatus.HasFlag(DeviceFlags2.Dirty)) { // ALERT1
                tempsensor.AlarmFlags |= DraveFen.SDK.DraveFenIO.ALARM_FLAGS.ALARM1_TRIG | DraveFen.SDK.DraveFenIO.ALARM_FLAGS.ALARM1_HIGH;
            }

            // The sensor is added even when ret is CALIBRATION, so callers always get one sensor
            // entry.
            cuser_info.Sensors.Add(tempsensor);
            #endregion SENSOR 1
            return (ret);
        }
        /// <summary>
        /// Returns the start configuration bytes, from pending data or from device memory
        /// </summary>
        /// <param name="cnv"></param>
        /// <param name="cbool"></param>
        internal override List<byte> BuildStartCommand(FirmwareProfile cnv, bool cbool=false)
        {
            // The result covers the bytes from the start command field up to, but not including,
            // the start delay field, for example 8 bytes if those fields begin at 0x10 and 0x18.
            List<byte> bytes = new List<byte>();
            // cbool selects PendingData, the values about to be written, instead of RawData, the
            // values last read from the device; both must share the same address layout.
            bytes.AddRange(GetByteRange(cnv.StartCommandAddress[0],
                            cnv.StartDelayAddress[0] - cnv.StartCommandAddress[0],
                            cbool ? PendingData : RawData));
            return bytes;
        }
        /// <summary>
        /// Checks SENSOR_1 device temperature limit calibration for validity
        /// </summary>
        /// <param name="cnv"></param>
        /// <returns></returns>
        protected override bool CanStart(FirmwareProfile cnv)
        {
            // The checksum covers only the start command range built with RawData, so fields
            // outside that range do not affect validity.
            byte[] checksum = ByteConverter.ComputeChecksum(BuildStartCommand(cnv, false).ToArray()); // generate checksum without Start Method
            // The two stored bytes at the checksum address are compared with the first two
            // computed bytes in order, so both must match for true.
            if (RawData[Convert.ToInt32(cnv.ChecksumAddress[0])] == checksum[0])
            {
                // The second stored byte sits directly after the first, at checksum address plus
                // one.
                if (RawData[Convert.ToInt32(cnv.ChecksumAddress[0]) + 1] == checksum[1]) { return (true); }
            }
            // Any mismatch of either byte returns false, which SetupTemperatureSensor treats as a
            // calibration problem.
            return (false);
        }
        /// <summary>
        /// Checks SENSOR_1 device temperature limit SIRC calibration for validity
        /// </summary>
        /// <param name="cnv"></param>
        /// <param name="nv"></param>
        /// <returns></returns>
        protected override bool TryReadCalibration(FirmwareProfile cnv, int nv) { return (false); }
        /// <summary>
        /// Returns ISO master template for temperatures
        /// </summary>
        /// <param name="cnv"></param>
        /// <returns></returns>
        internal override List<byte> GetDeviceData(FirmwareProfile cnv)
        {
            // The list holds the two stored checksum bytes followed by the freshly computed
            // checksum bytes, letting a caller compare stored and computed values side by side; 8
            // is only the starting capacity.
            List<byte> isomaster = new List<byte>(8);
            isomaster.Add(RawData[Convert.ToInt32(cnv.ChecksumAddress[0])]); // check sum Low Order
            isomaster.Add(RawData[Convert.ToInt32(cnv.ChecksumAddress[0]) + 1]); // check sum High Order
            // Computed the same way as in CanStart, from RawData and not from PendingData.
            byte[] sumbytes = ByteConverter.ComputeChecksum(BuildStartCommand(cnv, false).ToArray()); // generate checksum without Start Method
            isomaster.AddRange(sumbytes);
            return (isomaster);
        }
        /// <summary>
        /// Extracts SENSOR_1 temperature alert configurations
        /// </summary>
        /// <param name="cnv"></param>
        /// <param name="senx"></param>
        internal override void ReadSensor(FirmwareProfile cnv, ref DraveFen.SDK.DraveFenIO.ProductSensor senx)
        {
            // Temperature Upper Alert
            senx.UpperAlert = CalibrationSets[0].AdcToValue((ushort)ByteConverter.ToUInt32(
                GetByteRange(cnv.UpperAlertAddress[0], cnv.UpperAlertAddress[1], RawData)),
                DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS); // always display °C
            // Temperature Lower Alert
            senx.LowerAlert = CalibrationSets[0].AdcToValue((ushort)ByteConverter.ToUInt32(
                GetByteRange(cnv.LowerAlertAddress[0], cnv.LowerAlertAddress[1], RawData)),
                DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS); // always display °C
        }
        /// <summary>
        /// Extracts IsoTag DA report from raw memory string
        /// </summary>
        /// <param name="cnv"></param>
        internal override void SetDacControl(FirmwareProfile cnv, DraveFen.SDK.DraveFenIO.DACONTROL_FLAGS cdacontrol) // xDA uses SensorScale, 
        {
            // A new summary object is created each call, so any previous day statistics are
            // dropped even if this call later fails in the catch block.
            Idsdaystat = new DraveFen.SDK.DraveFenIO.IsoTagDaySummary();
            DraveFen.SDK.DraveFenIO.TicAlarmSettings[] TicAlarmInfo = { null, null };
            try
            {
                TicAlarmInfo[0] = new DraveFen.SDK.DraveFenIO.TicAlarmSettings();
                // Slot 0 holds the upper alert settings and slot 1 the lower, matching how
                // ReadAlertSettings and OnConfigure index the alert arrays.
                TicAlarmInfo[0].AlarmThreshHold = CalibrationSets[0].AdcToValue(
                                                    (ushort)ByteConverter.ToUInt32(
                                                    GetByteRange(cnv.UpperAlertAddress[0], cnv.UpperAlertAddress[1], RawData)),
                                                    SelectedScale);
                // Convert.ToUInt16 throws an OverflowException for values above 65535, which lands
                // in the catch block and sets ERROR_GETTING_DAYSTATS.
                TicAlarmInfo[0].AlarmDelayCount = Convert.ToUInt16(
                                                    ByteConverter.ToUInt32(
                                                    GetByteRange(cnv.Alert1DelayAddress[0], cnv.Alert1DelayAddress[1], RawData)));
                // Only the low byte of the control field is kept before the cast to the flag type.
                TicAlarmInfo[0].AlarmControlFlag = (DraveFen.SDK.DraveFenIO.ALARM_CONTROL_FLAG)(ByteConverter.ToUInt32(GetByteRange(
                                                        cnv.Alert1ControlAddress[0], cnv.Alert1ControlAddress[1], RawData)) & 0xFF);

                TicAlarmInfo[1] = new DraveFen.SDK.DraveFenIO.TicAlarmSettings();
                TicAlarmInfo[1].AlarmThreshHold = CalibrationSets[0].AdcToValue(
                                                    (ushort)ByteConverter.ToUInt32(
                                                    GetByteRange(cnv.LowerAlertAddress[0], cnv.LowerAlertAddress[1], RawData)),
                                                    SelectedScale);
                TicAlarmInfo[1].AlarmDelayCount = Convert.ToUInt16(
                                                    ByteConverter.ToUInt32(
                                                    GetByteRange(cnv.Alert2DelayAddress[0], cnv.Alert2DelayAddress[1], RawData)));
                TicAlarmInfo[1].AlarmControlFlag = (DraveFen.SDK.DraveFenIO.ALARM_CONTROL_FLAG)(ByteConverter.ToUInt32(GetByteRange(
                                                        cnv.Alert2ControlAddress[0], cnv.Alert2ControlAddress[1], RawData)) & 0xFF);

                // The order of adding is significant: index 0 upper, index 1 lower.
                Idsdaystat.AlarmSettings.Add(TicAlarmInfo[0]);
                Idsdaystat.AlarmSettings.Add(TicAlarmInfo[1]);

                // Each flag set is taken from a single byte at its address; the pair's length
                // element is not used here.
                Idsdaystat.DAFlags1 = (DraveFen.SDK.DraveFenIO.TIC_DA_FLAGS1)RawData[Convert.ToInt32(cnv.DaFlags1Address[0])];
                Idsdaystat.DAFlags2 = (DraveFen.SDK.DraveFenIO.TIC_DA_FLAGS2)RawData[Convert.ToInt32(cnv.DaFlags2Address[0])];
                Idsdaystat.UpperTriggerTime = ByteConverter.ToUInt32(GetByteRange(
                                            cnv.UpperTriggerTimeAddress[0], cnv.UpperTriggerTimeAddress[1], RawData));
                Idsdaystat.LowerTriggerTime = ByteConverter.ToUInt32(GetByteRange(
                                            cnv.LowerTriggerTimeAddress[0], cnv.LowerTriggerTimeAddress[1], RawData));
                // Trip extremes are raw ADC words converted in the user's selected scale, unlike
                // ReadSensor which always uses Celsius.
                Idsdaystat.TripMaxTemp = CalibrationSets[0].AdcToValue((ushort)ByteConverter.ToUInt32(
                                        GetByteRange(cnv.TripMaxTempAddress[0], cnv.TripMaxTempAddress[1], RawData)),
                                        SelectedScale);
                Idsdaystat.TripMinTemp = CalibrationSets[0].AdcToValue((ushort)ByteConverter.ToUInt32(
                                        GetByteRange(cnv.TripMinTempAddress[0], cnv.TripMinTempAddress[1], RawData)),
                                        SelectedScale);
                // The day statistics area starts at DayStatsAddress[0], and DayStatsAddress[1] is
                // the size of one day record used as the loop stride.
                ushort ui2StatsIndex = Convert.ToUInt16(cnv.DayStatsAddress[0]);
                // The count is built from header bytes 4 and 7 as high and low byte, for example
                // 0x01 and 0x2C give 256 + 44 = 300; the value is capped at 1096 below.
                int iStatsBytes = (HeaderBytes[4] << 8) + HeaderBytes[7];
                if (iStatsBytes > 1096) { iStatsBytes = 1096; }
                // The count is multiplied by the record size, so it acts as a number of records;
                // if the end address exceeds 65535 the conversion throws and the catch block sets
                // the error.
                ushort ui2MaxIndex = Convert.ToUInt16(ui2StatsIndex + (iStatsBytes * cnv.DayStatsAddress[1]));
                // Each pass moves one record forward; the index stays a ushort, so every step is
                // range checked by Convert.ToUInt16.
                for (; ui2StatsIndex < ui2MaxIndex; ui2StatsIndex = Convert.ToUInt16(ui2StatsIndex + cnv.DayStatsAddress[1]))
                {
                    DraveFen.SDK.DraveFenIO.TicDayStats cInfo = new DraveFen.SDK.DraveFenIO.TicDayStats();
                    DraveFen.SDK.DraveFenIO.TicAlarmStats[] TicStats = { null, null };
                    TicStats[0] = new DraveFen.SDK.DraveFenIO.TicAlarmStats();
                    // The upper alarm count is 9 bits: the low 8 come from record byte 4 and the
                    // ninth is bit 7 of record byte 0, since 0x80 * 2 = 256; for example byte 4 =
                    // 42 with bit 7 set gives 298.
                    TicStats[0].AlarmReadingsCount = Convert.ToUInt16(RawData[ui2StatsIndex + 4] + ((RawData[ui2StatsIndex] & 0x80) * 2));
                    // 511 means all nine bits are set, which is read as no alarm readings.
                    if (TicStats[0].AlarmReadingsCount == 511) { TicStats[0].AlarmReadingsCount = 0; } // fix for ISO/Tic missing High limit bit if all 9 bits are 1
                    TicStats[1] = new DraveFen.SDK.DraveFenIO.TicAlarmStats();
                    // The lower alarm count uses the same 9-bit scheme, with low bits from record
                    // byte 5 and the ninth bit from bit 7 of record byte 2.
                    TicStats[1].AlarmReadingsCount = Convert.ToUInt16(RawData[ui2StatsIndex + 5] + ((RawData[ui2StatsIndex + 2] & 0x80) * 2));
                    if (TicStats[1].AlarmReadingsCount == 511) { TicStats[1].AlarmReadingsCount = 0; } // fix for ISO/Tic missing High limit bit if all 9 bits are 1
                    cInfo.AlarmStats.Add(TicStats[0]);
                    cInfo.AlarmStats.Add(TicStats[1]);
                    // Record bytes 0 and 1 hold the day maximum; masking with 0x3FFF keeps 14 bits
                    // and drops the top two bits of the 16-bit value before calibration.
                    cInfo.DayMaxTemperature = CalibrationSets[0].AdcToValue((ushort)(ByteConverter.ToUInt32(
                                                GetByteRange(Convert.ToUInt16(ui2StatsIndex), 2, RawData)) & 0x3FFF), SelectedScale); // Isotag 14 bit value
                    // Record bytes 2 and 3 hold the day minimum, masked the same way.
                    cInfo.DayMinTemperature = CalibrationSets[0].AdcToValue((ushort)(ByteConverter.ToUInt32(
                                                GetByteRange(Convert.ToUInt16(ui2StatsIndex + 2), 2, RawData)) & 0x3FFF), SelectedScale); // Isotag 14 bit value
                    // A nonzero count on either alarm marks the day as above or below the alert,
                    // so a count forced to 0 from 511 never sets these attributes.
                    if (cInfo.AlarmStats[0].AlarmReadingsCount > 0) { cInfo.Attributes |= DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.ABOVEALERT; }
                    if (cInfo.AlarmStats[1].AlarmReadingsCount > 0) { cInfo.Attributes |= DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.BELOWALERT; }
                    // Bit 6 of record byte 0 flags a user event for that day.
                    if ((RawData[ui2StatsIndex] & 0x40) > 0) { cInfo.Attributes |= DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.EVENT_MARKED; }
                    Idsdaystat.DayStats.Add(cInfo);
                }
                // Read after the loop, so it is not set if the loop throws.
                Idsdaystat.RunTime = ByteConverter.ToUInt32(GetByteRange(
                                    cnv.LoggingTimeAddress[0], cnv.LoggingTimeAddress[1], RawData));
                // Taken from the list actually built, so it matches the records decoded even after
                // the 1096 cap.
                Idsdaystat.NumberDayStats = (ushort)Idsdaystat.DayStats.Count;
            }
            catch
            {
                // Any exception in the decode leaves the summary partly filled and is reported
                // only through ErrorCode, not thrown to the caller.
                ErrorCode = DraveFen.SDK.DraveFenIO.ERROR_CODES.ERROR_GETTING_DAYSTATS;
            }
        }
        /// <summary>
        /// Extracts ISO product-specific recording settings
        /// </summary>
        /// <param name="cnv"></param>
        /// <param name="cuser_info"></param>
        internal override DraveFen.SDK.DraveFenIO.ERROR_CODES DecodeReadings(FirmwareProfile cnv, ref DraveFen.SDK.DraveFenIO.ProductInfo cuser_info, SerialDeviceBase cctl, DraveFen.SDK.DraveFenIO.DraveFenHandle cnlth)
        {
            // This method only returns SUCCESS; count problems are corrected by clamping rather
            // than reported.
            DraveFen.SDK.DraveFenIO.ERROR_CODES status = DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
            DateTime cnow = cuser_info.RecordStart; // current time device was last attached to computer
            // Two counts decide the readings: the initial delayed readings and the saved readings,
            // each read from its own address pair.
            UInt32 nofinitalreadings = ByteConverter.ToUInt32(GetByteRange(cnv.InitialCountAddress[0], cnv.InitialCountAddress[1], RawData));
            UInt32 ncurrentindex = ByteConverter.ToUInt32(GetByteRange(cnv.SavedCountAddress[0], cnv.SavedCountAddress[1], RawData));
            ByteConverter.ToUInt32(GetByteRange(cnv.ReadingsAreaAddress[0], cnv.ReadingsAreaAddress[1], RawData));
            ByteConverter.ToUInt32(GetByteRange(cnv.DatalogPointerAddress[0], cnv.DatalogPointerAddress[1], RawData)); // datalog_ptr
            // -- added conditions to avoid LoggingTime = 65535 (Jan 1, 2036 3:15) and LoggingPtr = 65535 (Out of Range)
            if (nofinitalreadings == 65535)
            {
                // 65535 is checked before the 270 cap; reversed, an unset 65535 would be clamped
                // to 270 and produce 270 readings instead of none.
                nofinitalreadings = 0;
            }
            if (nofinitalreadings > 270)
            {
                // 270 is the largest count decoded from each area, so at most 540 readings are
                // produced.
                nofinitalreadings = 270;
            }
            if (ncurrentindex == 65535)
            {
                // Same unset-value rule for the saved count.
                ncurrentindex = 0;
            }
            if (ncurrentindex > 270)
            {
                // Same cap for the saved area.
                ncurrentindex = 270;
            }

            // new calcs
            List<DraveFen.SDK.DraveFenIO.SensorReading> cfish = new List<DraveFen.SDK.DraveFenIO.SensorReading>();
            // Every reading is decoded with no extra attributes.
            DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES cra = DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.NONE;
            // Initial readings come first, then saved readings, so the list is in recording order
            // with the most recent reading last.
            for (int ni=0; ni < nofinitalreadings; ni++)
            {
                // The address steps by the record size in InitialReadingsAddress[1], for example
                // start 0x200 with 2-byte records gives 0x200, 0x202, 0x204.
                UInt32 curaddress = Convert.ToUInt32(cnv.InitialReadingsAddress[0] + (ni * cnv.InitialReadingsAddress[1]));
                cfish.Add(GetSensorReading(curaddress, cra, ref cuser_info, 0)); // current/initial delayed readings
            }
            for (int ni = 0; ni < ncurrentindex; ni++)
            {
                // Saved readings follow the same addressing from their own start and record size.
                UInt32 curaddress = Convert.ToUInt32(cnv.SavedReadingsAddress[0] + (ni * cnv.SavedReadingsAddress[1]));
                cfish.Add(GetSensorReading(curaddress, cra, ref cuser_info, 0)); // saved readings
            }
            // the first intial delayed reading is set to start time = current time
            if (cfish.Count>0)
            {
                // Walks from the newest reading backward, moving each one earlier by one more
                // interval than the one after it.
                for (int ni = 0; ni < cfish.Count; ni++)
                {
                    int nics = cfish.Count - 1 - ni;
                    // For a 300000 ms interval and 3 readings, the last is moved back 300 s, the
                    // middle 600 s and the first 900 s from the timestamp GetSensorReading gave
                    // it; the interval is cut to whole seconds first.
                    TimeSpan cac = new TimeSpan(0, 0, Convert.ToInt32(cuser_info.LogInterval / 1000) * (ni + 1));
                    cfish[nics].TimeStamp -= cac;
                }
                // First and last reading times are set only when there is at least one reading;
                // with none, the earlier values are kept.
                cuser_info.FirstReading = cfish[0].TimeStamp;
                cuser_info.LastReading = cfish[cfish.Count - 1].TimeStamp;
            }
            // Readings are appended, so any readings already in the product info are kept ahead of
            // these.
            cuser_info.Readings.AddRange(cfish);

            // NumReadingStructs counts only readings decoded here, while the other two counts
            // cover the whole Readings list.
            cuser_info.NumReadingStructs = Convert.ToUInt32(cfish.Count);
            cuser_info.NumOfReadings = Convert.ToUInt32(cuser_info.Readings.Count);
            cuser_info.NumStartedReadings = Convert.ToUInt32(cuser_info.Readings.Count);
            return (status);
        }
        /// <summary>
        /// Reads the configuration block into the data buffer; returns false if it is incomplete
        /// </summary>
        /// <param name="cnv"></param>
        /// <returns></returns>
        internal override bool BuildOutputBuffer(SerialDeviceBase cctl, FirmwareProfile cnv, bool cbool=false)
        {
            // Reads from address 0 through the end of the configuration block, with the end as
            // start plus length of ConfigBlockAddress; the bytes are appended to DataBuffer, not
            // replacing it.
            DataBuffer.AddRange(cctl.ReadMemory(0x00000000, (ushort)(cnv.ConfigBlockAddress[0] + cnv.ConfigBlockAddress[1]), RegisterIndex.Register2, 17, 2));
            // A short read, meaning fewer bytes than the block end, returns false so the caller
            // can treat the block as incomplete.
            if (DataBuffer.Count < Convert.ToInt32(cnv.ConfigBlockAddress[0] + cnv.ConfigBlockAddress[1])) { return (false); }
            return (true);
        }
        /// <summary>
        /// Returns the start method
        /// </summary>
        /// <returns></returns>
        internal override DraveFen.SDK.DraveFenIO.START_METHOD GetStartMethod()
        {
            // Returns a fixed start method for this product regardless of device data.
            return (DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON_SLEEP);
        }
        /// <summary>
        /// Returns true if product requires memory status check for Button Sleep to reduce power consumption
        /// </summary>
        /// <param name="cnv"></param>
        /// <returns></returns>
        protected override bool CanConfigure(FirmwareProfile cnv)
        {
            // Always reports that configuration is allowed.
            return (true);
        }
        /// <summary>
        /// Returns the logging start bytes, from pending data or from device memory
        /// </summary>
        /// <param name="cnv"></param>
        /// <param name="cbool"></param>
        /// <returns></returns>
        internal override List<byte> ReadResponse(FirmwareProfile cnv, bool cbool=false)
        {
            // The range runs from the start delay field up to the user record, the part directly
            // after the range BuildStartCommand returns.
            List<byte> bytes = new List<byte>();
            // cbool chooses PendingData over RawData, as in BuildStartCommand.
            bytes.AddRange(GetByteRange(cnv.StartDelayAddress[0], 
                            cnv.UserRecordAddress[0] - cnv.StartDelayAddress[0],
                            cbool ? PendingData : RawData));
            // An empty list results if the user record address does not lie past the start delay
            // address.
            return (bytes);
        }

        /// <summary>
        /// Extracts product-specific reading count and timing
        /// </summary>
        /// <param name="cnv"></param>
        /// <param name="cuser_info"></param>
        internal override void UpdateReadingCount(FirmwareProfile cnv, ref DraveFen.SDK.DraveFenIO.ProductInfo cuser_info)
        {
            // SLTR Basic
            if ((RawData.Count) > cnv.SavedCountAddress[0])
            {
                // Only decoded when RawData reaches past the start of the saved count field;
                // otherwise the else branch reports no readings.
                UInt32 nofinitalreadings = ByteConverter.ToUInt32(
                    GetByteRange(cnv.InitialCountAddress[0], cnv.InitialCountAddress[1], RawData));
                UInt32 ncurrentindex = ByteConverter.ToUInt32(
                    GetByteRange(cnv.SavedCountAddress[0], cnv.SavedCountAddress[1], RawData));
                
                // -- added conditions to account for Jan 1, 2036 3:15 logging start time, and 65535 Logging pointer -> Out of Range
                if (nofinitalreadings == 65535)
                {
                    // 65535 is tested before the 270 cap for the same reason as in DecodeReadings,
                    // so the two methods agree on the reading count.
                    nofinitalreadings = 0;
                }
                if (nofinitalreadings > 270)
                {
                    nofinitalreadings = 270;
                }
                if (ncurrentindex == 65535)
                {
                    ncurrentindex = 0;
                }
                if (ncurrentindex > 270)
                {
                    ncurrentindex = 270;
                }
                // Total readings is the sum of both areas, at most 270 + 270 = 540.
                cuser_info.NumOfReadings = nofinitalreadings + ncurrentindex;
                cuser_info.NumStartedReadings = cuser_info.NumOfReadings;
                UInt32 nloggingstart = ByteConverter.ToUInt32(GetByteRange(
                    cnv.LoggingStartAddress[0], cnv.LoggingStartAddress[1], RawData)); // Logging Start
                UInt32 nlogtime = ByteConverter.ToUInt32(GetByteRange(
                    cnv.LoggingTimeAddress[0], cnv.LoggingTimeAddress[1], RawData)); // Logging Time
                // The downloaded time zone becomes the product's time zone, and timestamps are
                // treated as UTC by clearing the local flag.
                cuser_info.TimeZone = cuser_info.DownloadedTimeZone;
                // assume timezone applies to all, not used for Button Sleep
                cuser_info.DeviceFlags &= ~DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.TIMESTAMP_LOCAL; // clear local time
                // DownloadedTimeZone is in minutes; subtracting it converts the download time to
                // UTC, for example 10:00 local at +60 becomes 09:00.
                DateTime cdowlan = cuser_info.Downloaded - new TimeSpan(0, cuser_info.DownloadedTimeZone, 0); // UTC
                // A logging start of 0 or 0xFFFFFFFF counts as unset; requiring it to exceed the
                // logging time keeps the unsigned subtraction below from wrapping.
                if (nloggingstart != 0 && nloggingstart != 4294967295 && nloggingstart > nlogtime)
                {
                    // With start 600 and logging time 480 minutes, recording started 600 minutes
                    // before download, and the last reading is moved to 120 minutes before
                    // download.
                    cuser_info.RecordStart = cdowlan - TimeSpan.FromMinutes(nloggingstart);
                    cdowlan -= TimeSpan.FromMinutes(nloggingstart-nlogtime);
                }
                else
                {
                    // Without a usable start value, recording is taken to have begun one logging
                    // time before download and the last reading is the download time.
                    cuser_info.RecordStart = cdowlan - TimeSpan.FromMinutes(nlogtime);
                }
                if (cuser_info.NumOfReadings > 0)
                {
                    // The first reading lies N - 1 intervals before the last, for example 10
                    // readings at 300 s give 2700 s, or 45 minutes.
                    DateTime cfirstr = cdowlan - new TimeSpan(0, 0, Convert.ToInt32((cuser_info.NumOfReadings - 1) * (cuser_info.LogInterval / 1000)));
                    cuser_info.LastReading = cdowlan;
                    cuser_info.FirstReading = cfirstr;
                }
            }
            else
            {
                // Only the count is reset; the time fields keep whatever values they had.
                cuser_info.NumOfReadings = 0;
            }
        }
        /// <summary>
        /// Recreates raw memory string for product info record (0)
        /// </summary>
        /// <param name="cctl"></param>
        /// <param name="nscalemask"></param>
        /// <param name="cnv"></param>
        /// <returns></returns>
        internal override List<byte> EncodeRequest(SerialDeviceBase cctl, int nscalemask, FirmwareProfile cnv)
        {
            // Builds an image of device memory in address order; every padding loop starts where
            // the previous block ended, so the list index of each byte equals its device address.
            List<byte> bytearray = new List<byte>();
            // The header is read from address 0 through the end of the header field.
            bytearray.AddRange(cctl.ReadMemory(0x0, (ushort)(cnv.HeaderAddress[0] + cnv.HeaderAddress[1]), RegisterIndex.Register1, MaxReceive, 2));
            int nindex = Convert.ToInt32(cnv.HeaderAddress[0] + cnv.HeaderAddress[1]);
            // Zero bytes pad the gap between the header and the data buffer so the data buffer
            // lands at its own address.
            for (; nindex < Convert.ToInt32(cnv.DataBufferAddress[0]); nindex++) // fill unused areas with zeros
            {
                bytearray.Add(0);
            }
            // DataBuffer is used as filled earlier, for example by BuildOutputBuffer, rather than
            // read again here.
            bytearray.AddRange(DataBuffer);
            // fill unused debuff area with zeros
            for (nindex = Convert.ToInt32(cnv.DebuffAddress[0]); nindex < Convert.ToInt32(cnv.ChecksumAddress[0]); nindex++)
            {
                // Zero padding ends exactly at the checksum address, where the user record read
                // begins.
                bytearray.Add(0);
            }
            // read user record
            bytearray.AddRange(cctl.ReadMemory((ushort)cnv.ChecksumAddress[0],
                                (ushort)(cnv.UserRecordAddress[0] + cnv.UserRecordAddress[1] - cnv.ChecksumAddress[0]),
                                RegisterIndex.Register1, MaxReceive, 2));
            // fill unused trip marker area with zeros
            for (nindex = Convert.ToInt32(cnv.UserRecordAddress[0] + cnv.UserRecordAddress[1]); nindex < cnv.DayStatsAddress[0]; nindex++)
            {
                // Zero padding up to the day statistics start keeps the alignment for the optional
                // extension below.
                bytearray.Add(0);
            }
            // add file extension, more than 1 block
            if (nscalemask > cnv.DayStatsAddress[0])
            {
                // The extension is only read when nscalemask lies past the day statistics start;
                // nscalemask acts as the end address of that read.
                bytearray.AddRange(cctl.ReadMemory(cnv.DayStatsAddress[0],
                    (ushort)(nscalemask - cnv.DayStatsAddress[0]),
                    RegisterIndex.Register1, MaxReceive, 2));
                UInt32 nintervalm, nintialdelay;
                UInt16 nblocks;
                // Pads from nscalemask to the upper trigger time field so the following read
                // starts at its own address.
                for (nindex = nscalemask; nindex < Convert.ToInt32(cnv.UpperTriggerTimeAddress[0]); nindex++)
                {
                    bytearray.Add(0);
                }
                // Reads from the upper trigger time field up to the initial readings area, which
                // covers the trigger times and logging time read back below.
                bytearray.AddRange(cctl.ReadMemory(cnv.UpperTriggerTimeAddress[0], (ushort)(cnv.InitialReadingsAddress[0] - cnv.UpperTriggerTimeAddress[0]), RegisterIndex.Register1, MaxReceive, 2));
                // These GetRange calls treat addresses as list indexes, which only works because
                // every earlier block and padding loop kept the list aligned with device
                // addresses.
                nintervalm = ByteConverter.ToUInt32(bytearray.GetRange(Convert.ToInt32(cnv.LoggingTimeAddress[0]), Convert.ToInt32(cnv.LoggingTimeAddress[1])).ToArray());
                nintialdelay = ByteConverter.ToUInt32(bytearray.GetRange(Convert.ToInt32(cnv.UpperTriggerTimeAddress[0]), Convert.ToInt32(cnv.UpperTriggerTimeAddress[1])).ToArray());
                UInt32 nirstrip = ByteConverter.ToUInt32(bytearray.GetRange(Convert.ToInt32(cnv.LowerTriggerTimeAddress[0]), Convert.ToInt32(cnv.LowerTriggerTimeAddress[1])).ToArray());
                UInt32 strippos = cnv.InitialReadingsAddress[0];
                // calculate completion of data if stop delay minutes is 0xFFFFFFFF => stop_time is 0xFFFFFFFF
                nblocks = 0;
                // When both trigger times are unset at 0xFFFFFFFF, the logging time decides how
                // many readings to fetch; otherwise the smaller trigger time does.
                if ((nintialdelay == 0xFFFFFFFF) && (nirstrip == 0xFFFFFFFF))
                {
                    // Minutes divided by the interval byte gives readings, plus 2, times the
                    // record size; for example 600 / 5 = 120, then 122 * 2 = 244 bytes.
                    nblocks = (ushort)((nintervalm / bytearray[Convert.ToInt32(cnv.LogIntervalAddress[0])] + 2) * cnv.SavedReadingsAddress[1]);
                }
                else
                {
                    // Same formula using the smaller of the two trigger times, for example 300 and
                    // 400 with interval 5 and 2-byte records give (60 + 2) * 2 = 124 bytes.
                    nblocks = (ushort)((((nintialdelay < nirstrip) ? nintialdelay : nirstrip) / bytearray[Convert.ToInt32(cnv.LogIntervalAddress[0])] + 2) * cnv.SavedReadingsAddress[1]);
                }
                // The read is capped at 540 bytes, matching MaxBuffer.
                if (nblocks > 540)
                {
                    nblocks = 540;
                }
                // Reads the initial readings area, then zero padding continues from the end of
                // that read to the readings area.
                bytearray.AddRange(cctl.ReadMemory(strippos, nblocks, RegisterIndex.Register1, MaxReceive, 2)); // add corrected block count
                // fill all blocks not filled with zeros
                for (nindex = Convert.ToInt32(strippos + nblocks);
                    nindex < Convert.ToInt32(cnv.ReadingsAreaAddress[0]);
                    nindex++)
                {
                    bytearray.Add(0);
                }
                if ((nintialdelay == 0xFFFFFFFF) && (nirstrip == 0xFFFFFFFF))
                {
                    // With no trigger times set, the readings area and initial count field are
                    // read together as one block.
                    bytearray.AddRange(cctl.ReadMemory(cnv.ReadingsAreaAddress[0], (ushort)(cnv.ReadingsAreaAddress[1] + cnv.InitialCountAddress[1]),
                        RegisterIndex.Register1, MaxReceive, 2));
                    // fill 0 bytes
                    for (nindex = Convert.ToInt32(cnv.SavedReadingsAddress[0]); nindex < Convert.ToInt32(cnv.SavedCountAddress[0] + cnv.SavedCountAddress[1]); nindex++)
                    {
                        bytearray.Add(0);
                    }
                }
                else
                {
                    // Reads the datalog pointer block together with the saved count field; this
                    // block is kept to be appended at the end.
                    List<byte> cir = cctl.ReadMemory(cnv.DatalogPointerAddress[0], (ushort)(cnv.DatalogPointerAddress[1] + cnv.SavedCountAddress[1]), 
                        RegisterIndex.Register1, MaxReceive, 2);
                    // The pointer is the two bytes at offset 4 of that block.
                    UInt32 logptr = ByteConverter.ToUInt32(cir.GetRange(4, 2).ToArray());
                    if (logptr== 0xFFFF)
                    {
                        // An unset pointer of 0xFFFF is treated as one record.
                        logptr = 1;
                    }
                    // Reads the readings area sized by the pointer times the record size plus the
                    // two field lengths, for example pointer 3 with 2-byte records gives 6 bytes
                    // plus those lengths.
                    bytearray.AddRange(cctl.ReadMemory(cnv.ReadingsAreaAddress[0], (ushort)((cnv.SavedReadingsAddress[1] * logptr) + cnv.DatalogPointerAddress[1] + cnv.SavedCountAddress[1]),
                        RegisterIndex.Register1, MaxReceive, 2));
                    // fill 0 bytes
                    for (nindex = Convert.ToInt32(cnv.SavedReadingsAddress[0] + (cnv.SavedReadingsAddress[1] * logptr));
                        nindex < Convert.ToInt32(cnv.DatalogPointerAddress[0]);
                        nindex++)
                    {
                        bytearray.Add(0);
                    }
                    bytearray.AddRange(cir); // placeholder to set Logging Pointer (0) - Empty Reading    
                }
            }
            // The image length depends on which branches ran; callers must not assume a fixed
            // size.
            return (bytearray);
        }
        /// <summary>
        /// Reads the logging status of the device on the handle's channel
        /// </summary>
        /// <param name="cnv"></param>
        /// <param name="ch"></param>
        private DraveFen.SDK.DraveFenIO.ERROR_CODES CheckLoggingStatus(FirmwareProfile cnv, DraveFen.SDK.DraveFenIO.DraveFenHandle ch)
        {
            // The handle's channel is passed as the serial device, and the result is both stored
            // in ErrorCode and returned.
            ErrorCode = ReadDeviceStatus(ch.Channel, cnv);
            return (ErrorCode);
        }
        /// <summary>
        /// Writes the configuration block to the device
        /// </summary>
        /// <param name="cctl"></param>
        /// <param name="cnv"></param>
        /// <param name="data"></param>
        internal override void WriteRegisters(SerialDeviceBase cctl, FirmwareProfile cnv, List<byte> data)
        {
            List<byte> bytearray = new List<byte>();
            // Only bytes 0 through the end of the configuration block are taken from data, and
            // they are written back at address 0.
            bytearray.AddRange(GetByteRange(0x00000000, cnv.ConfigBlockAddress[0] + cnv.ConfigBlockAddress[1], data));
            DraveFen.SDK.DraveFenIO.ERROR_CODES err=WriteBytesAt(cctl, bytearray, 0);
        }
        /// <summary>
        /// Sets product alert settings into raw memory string
        /// </summary>
        /// <param name="cuser_info"></param>
        protected override void OnConfigure(FirmwareProfile cnv, DraveFen.SDK.DraveFenIO.ProductInfo cuser_info, DraveFen.SDK.DraveFenIO.DraveFenHandle ch)
        {
            // settings
            SetWord(cnv.Alert1ControlAddress[0], (ushort)(int)cuser_info.AlertControl[0], false);
            // Control values go to the two alert control fields, index 0 for upper and index 1 for
            // lower.
            SetWord(cnv.Alert2ControlAddress[0], (ushort)(int)cuser_info.AlertControl[1], false);
            // Delays are stored one higher than the user value, for example 2 is written as 3;
            // ReadAlertSettings subtracts the one back.
            SetWord(cnv.Alert1DelayAddress[0], (ushort)(cuser_info.AlertDelay[0] + 1), false);
            SetWord(cnv.Alert2DelayAddress[0], (ushort)(cuser_info.AlertDelay[1] + 1), false);
            // Thresholds are turned into ADC words in the selected scale through the first
            // calibration set, the inverse of AdcToValue used when reading them back.
            ushort ualert1 = CalibrationSets[0].ToAdc(cuser_info.AlertThreshold[0], SelectedScale);
            ushort ualert2 = CalibrationSets[0].ToAdc(cuser_info.AlertThreshold[1], SelectedScale);
            // The upper threshold goes to the upper alert address and the lower to the lower,
            // matching ReadSensor and SetDacControl.
            SetWord(cnv.UpperAlertAddress[0], ualert1, false);
            SetWord(cnv.LowerAlertAddress[0], ualert2, false);
        }
        /// <summary>
        /// Returns true if device is logging, false if not.
        /// Returns false with ERROR_CODES.SUCCESS if no error while checking starting logging status
        /// Returns false with ERROR_CODES.FAILURE if information not available on whether logging is in progress
        /// Returns false with error code: != ERROR_CODES.SUCCESS if error occurs
        /// </summary>
        /// <param name="cctl"></param>
        /// <returns></returns>
        internal override DraveFen.SDK.DraveFenIO.ERROR_CODES ReadDeviceStatus(SerialDeviceBase cctl, FirmwareProfile cnv)
        {
            // Header byte 3 equal to 0x01 is what ParseResponse treats as logging in progress;
            // only when it is not 0x01 is the device asked for its status.
            if (HeaderBytes[3] != 0x01)
            {
                return (cctl.RequestStatus());
            }
            else
            {
                // When the header already shows logging, no request is made and FAILURE is
                // returned.
                return (DraveFen.SDK.DraveFenIO.ERROR_CODES.FAILURE);
            }
        }

        /// <summary>
        /// Sets ISO module specific stop logging command
        /// </summary>
        /// <param name="cctl"></param>
        internal override DraveFen.SDK.DraveFenIO.ERROR_CODES StopLogging(SerialDeviceBase cctl, FirmwareProfile cnv, bool cbool=false)
        {
            // Stopping is only attempted when the header shows logging in progress; otherwise
            // FAILURE is returned with no write.
            if (HeaderBytes[3] == 0x01)
            {
                // The write result becomes ErrorCode, which is also the return value.
                ErrorCode = cctl.WriteShortAddressByte(cnv.StopAddress[0], 6, 2); // stop delay
                if (ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS)
                {
                    // On failure a details message is set and StoppedLogging is left unchanged.
                    ErrorDetails = ResourceStrings.GetString(2871);
                }
                else
                {
                    // StoppedLogging is set only after a successful write.
                    StoppedLogging = true;
                }
                return (ErrorCode);
            }
            else
            {
                return (DraveFen.SDK.DraveFenIO.ERROR_CODES.FAILURE);
            }
        }
        /// <summary>
        /// Gets product specific alert settings
        /// </summary>
        /// <param name="cuser_info"></param>
        protected void ReadAlertSettings(FirmwareProfile cnv, ref DraveFen.SDK.DraveFenIO.ProductInfo cuser_info)
        {
            // Both control fields are read as whole values and cast to the alert control type,
            // unlike SetDacControl which keeps only the low byte.
            cuser_info.AlertControl[0] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)ByteConverter.ToUInt32(
                GetByteRange(cnv.Alert1ControlAddress[0], cnv.Alert1ControlAddress[1], RawData));
            cuser_info.AlertControl[1] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)ByteConverter.ToUInt32(
                GetByteRange(cnv.Alert2ControlAddress[0], cnv.Alert2ControlAddress[1], RawData));
            cuser_info.AlertDelay[0] = (ushort)ByteConverter.ToUInt32(
                GetByteRange(cnv.Alert1DelayAddress[0], cnv.Alert1DelayAddress[1], RawData));
            // Undoes the plus one written by OnConfigure, so stored 3 reads back as 2; a stored 0
            // stays 0 instead of wrapping below zero.
            if (cuser_info.AlertDelay[0] > 0)
            {
                cuser_info.AlertDelay[0]--;
            }
            cuser_info.AlertDelay[1] = (ushort)ByteConverter.ToUInt32(
                GetByteRange(cnv.Alert2DelayAddress[0], cnv.Alert2DelayAddress[1], RawData));
            if (cuser_info.AlertDelay[1] > 0)
            {
                cuser_info.AlertDelay[1]--;
            }
            // Thresholds are converted in the selected scale, so the values shown follow the
            // user's unit choice.
            cuser_info.AlertThreshold[0] = CalibrationSets[0].AdcToValue((ushort)ByteConverter.ToUInt32(
                GetByteRange(cnv.UpperAlertAddress[0], cnv.UpperAlertAddress[1], RawData)), SelectedScale);
            cuser_info.AlertThreshold[1] = CalibrationSets[0].AdcToValue((ushort)ByteConverter.ToUInt32(
                GetByteRange(cnv.LowerAlertAddress[0], cnv.LowerAlertAddress[1], RawData)), SelectedScale);
        }
        /// <summary>
        /// Processes product-specific information from data
        /// </summary>
        /// <param name="cuser_info"></param>
        /// <returns></returns>
        protected override DraveFen.SDK.DraveFenIO.ERROR_CODES ParseResponse(FirmwareProfile cnv, ref DraveFen.SDK.DraveFenIO.ProductInfo cuser_info, List<byte> data)
        {
            // Battery values are fixed: 0 when the Share access flag is set, otherwise 1000 and
            // 300.
            if (UStatus.HasFlag(AccessFlags.Share))
            {
                cuser_info.Battery = 0;
                cuser_info.BatteryVoltage = 0;
            }
            else
            {
                cuser_info.Battery = 1000;
                cuser_info.BatteryVoltage = 300;
            }
            // The profile number is kept as its low 16 bits.
            cuser_info.ProfileNumber = (ushort)ByteConverter.ToUInt32(
                GetByteRange(cnv.ProfileNumberAddress[0], cnv.ProfileNumberAddress[1], RawData));
            cuser_info.ExtraFlags = DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.FIXED_CELL;
            // Start delay and interval are stored in minutes and converted to milliseconds, for
            // example 5 becomes 300000, which equals MinLogInterval.
            cuser_info.StartDelay = ByteConverter.ToUInt32(
                GetByteRange(cnv.StartDelayAddress[0], cnv.StartDelayAddress[1], RawData)) * 60000;
            cuser_info.LogInterval = ByteConverter.ToUInt32(
                GetByteRange(cnv.LogIntervalAddress[0], cnv.LogIntervalAddress[1], RawData)) * 60000;
            // Header byte 3 equal to 0x11 leaves the start method undefined; any other value
            // reports a button start.
            if (HeaderBytes[3] != 0x11)
            {
                cuser_info.StartMethod = DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON; 
            }
            else 
            { 
                cuser_info.StartMethod = DraveFen.SDK.DraveFenIO.START_METHOD.UNDEFINED; 
            }
            cuser_info.StartMethodSupported = DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON; // IsoTag
            // Header byte 3 equal to 0x01 marks logging in progress, the same test StopLogging and
            // ReadDeviceStatus use.
            if (HeaderBytes[3] == 0x01)
            {
                cuser_info.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CURRENTLY;
            }
            // DOWNLOAD_STOP is always set for this product.
            cuser_info.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.DOWNLOAD_STOP;
            // -- USE COMMON TIC FUNCTIONS
            DraveFen.SDK.DraveFenIO.ERROR_CODES status = SetupTemperatureSensor(ref cuser_info, cnv); // USE COMMON TIC FUNCTIONS    

            // Must follow SetupTemperatureSensor, which adds the calibration set that the
            // threshold conversions here rely on.
            ReadAlertSettings(cnv, ref cuser_info);

            // Only the sensor setup status is returned; reading the alert settings adds no error
            // code.
            return (status);
        }
        /// <summary>
        /// not used
        /// </summary>
        /// <param name="cbc"></param>
        /// <returns></returns>
        internal override bool IsValidSensorId(byte cbc)
        {
            // Always false, so no sensor ID passes this check for this product.
            return (false);
        }
        /// <summary>
        /// Returns True if logging with memory map option
        /// </summary>
        /// <param name="cbc"></param>
        /// <returns></returns>
        internal override bool IsValidChannel(byte cbc)
        {
            // Every channel value is accepted.
            return (true);
        }
        /// <summary>
        /// returns True if logging with memory map option
        /// </summary>
        /// <param name="cbc"></param>
        /// <returns></returns>
        internal override bool IsValidCommand(byte cbc)
        {
            // Every command value is accepted.
            return (true);
        }
        /// <summary>
        /// not used
        /// </summary>
        /// <param name="cbc"></param>
        /// <returns></returns>
        internal override bool IsValidRegister(byte cbc)
        {
            // Only 0x00, 0x01 and 0xFF are accepted; for example 0x02 returns false.
            return ((cbc <= 0x01) || (cbc == 0xFF));
        }
        #endregion METHODS
    }
}
