/*
 * Implements the shared logic for a family of temperature loggers whose settings live in a byte
 * image, RawData, laid out by a FirmwareProfile of start/length pairs. ParseResponse decodes that
 * image into a ProductInfo: it checks the setup checksum and reads the alert settings before it
 * describes the single temperature sensor. Connect runs the reverse path: it writes ProductInfo
 * fields back into the image, recomputes the configuration checksum and sends the changed blocks.
 * EncodeRequest and BuildOutputBuffer read device memory into a full image, and SetDacControl
 * decodes alarm settings and daily statistics into DaySummary. SetDacControl, OnConfigure and
 * ReadAlertSettings all swap alarm slots 0/1 and 2/3 on firmware 9, so reads and writes stay
 * symmetric.
 */
using System;
using System.Collections.Generic;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    /// <summary>
    /// Most members read from RawData, which must already hold the device image, addressed by each
    /// profile field's [0] start and [1] length.
    /// </summary>
    internal abstract class TicDevice : CalibrationReaderBase
    {
        protected TicDevice()
        {
        }

        /// <summary>
        /// Sealed, so subclasses cannot change these limits. Intervals are in milliseconds and span
        /// 1 to 59 minutes (60000 to 3540000), because Connect stores them as whole minutes.
        /// </summary>
        protected sealed override void InitializeDefaults()
        {
            MinLogInterval = 60000;
            MaxLogInterval = 3540000;
            MaxRecordDelay = 5940;
            PasswordBytes = 6;
            UserInfoBytes = 38;
            ChannelInfoBytes = 10;
        }

        protected override bool SupportsBulkRead()
        {
            return true;
        }

        internal override void ApplyFirmwareLimits()
        {
            // Firmware 9 revision 0 is held to 21-byte (0x15) transfers and every other version
            // uses 45 bytes (0x2d). EncodeRequest passes MaxReceive to its ReadMemory calls.
            if (FirmwareVersion == 0x9 && RevisionMajor == 0x0)
            {
                MaxTransmit = 0x15;
                MaxReceive = 0x15;
                return;
            }
            MaxTransmit = 0x2d;
            MaxReceive = 0x2d;
        }
 
        /// <summary>
        /// Appends one calibration entry and one temperature sensor. ReadAlertSettings must fill
        /// productInfo.AlertControl before this runs, because the HIGH bits below read slots 0 to
        /// 3. Each call adds another entry and sensor.
        /// </summary>
        private void AddTemperatureSensor(ref ProductInfo productInfo,
                                          FirmwareProfile profile)
        {
            CalibrationSets.Add(new SensorEntry());
            ProductSensor
                    b = new ProductSensor();
            // Limits are stored in 1/80 of a degree Celsius: a raw 1600 divides to 20, and the int
            // cast drops any fraction.
            b.UpperRated = (int) UpperTempLimit;
            b.UpperLimit = (int)
                    (SensorMath.DecodeTwosComplement(
                            Convert.ToUInt16(ByteConverter.ToUInt32(
                                    GetByteRange(profile.UpperLimitAddress[0],
                                                 profile.UpperLimitAddress[1],
                                                 RawData)))) / 80.0);
            b.LowerRated = (int) LowerTempLimit;
            b.LowerLimit = (int)
                    (SensorMath.DecodeTwosComplement(
                            Convert.ToUInt16(ByteConverter.ToUInt32(
                                    GetByteRange(profile.LowerLimitAddress[0],
                                                 profile.LowerLimitAddress[1],
                                                 RawData)))) / 80.0);
            b.DeviceType = SENSOR_TYPE.TEMPERATURE;
            b.MeasurementUnits = SENSOR_SCALE.CELSIUS;
            // IN_ALARM is set when any of the four status bits is up, and the tests below then OR
            // in per-alarm bits. The status bits map to alarms as Queued to 1, Pinned to 2,
            // Present to 3 and Dirty to 4.
            if (AlertStatus.HasFlag(DeviceFlags2.Present) ||
                AlertStatus.HasFlag(DeviceFlags2.Dirty) ||
                AlertStatus.HasFlag(DeviceFlags2.Queued) ||
                AlertStatus.HasFlag(DeviceFlags2.Pinned))
            {
                b.AlarmFlags = ALARM_FLAGS.IN_ALARM;
            }
            if (AlertStatus.HasFlag(DeviceFlags2.Queued))
            {
                b.AlarmFlags |= ALARM_FLAGS.ALARM1_TRIG;
            }
            // HIGH bits come from the alert control bytes, so they are set whether or not that
            // alarm has triggered.
            if (productInfo.AlertControl[0].HasFlag(ALERT_CONTROL.UPPER_ALARM))
            {
                b.AlarmFlags |= ALARM_FLAGS.ALARM1_HIGH;
            }
            if (AlertStatus.HasFlag(DeviceFlags2.Pinned))
            {
                b.AlarmFlags |= ALARM_FLAGS.ALARM2_TRIG;
            }
            if (productInfo.AlertControl[1].HasFlag(ALERT_CONTROL.UPPER_ALARM))
            {
                b.AlarmFlags |= ALARM_FLAGS.ALARM2_HIGH;
            }
            if (AlertStatus.HasFlag(DeviceFlags2.Present))
            {
                b.AlarmFlags |= ALARM_FLAGS.ALARM3_TRIG;
            }
            if (productInfo.AlertControl[2].HasFlag(ALERT_CONTROL.UPPER_ALARM))
            {
                b.AlarmFlags |= ALARM_FLAGS.ALARM3_HIGH;
            }
            if (AlertStatus.HasFlag(DeviceFlags2.Dirty))
            {
                b.AlarmFlags |= ALARM_FLAGS.ALARM4_TRIG;
            }
            if (productInfo.AlertControl[3].HasFlag(ALERT_CONTROL.UPPER_ALARM))
            {
                b.AlarmFlags |= ALARM_FLAGS.ALARM4_HIGH;
            }
            productInfo.Sensors.Add(b);
        }
        /// <summary>
        /// Reports success without reading anything.
        /// </summary>
        protected override bool LoadCalibrationTable(FirmwareProfile profile, int index)
        {
            return true;
        }

        /// <summary>
        /// Copies the setup block from its start up to, but not including, the setup checksum. It
        /// reads RawData, or PendingData when pending is true. CanStart and GetDeviceData checksum
        /// this range.
        /// </summary>
        internal override List<byte> BuildStartCommand(FirmwareProfile profile, bool pending = false)
        {
            List<byte> b = new List<byte>();
            b.AddRange(
                       GetByteRange(profile.SetupBlock[0],
                                    profile.SetupChecksum[0] -
                                    profile.SetupBlock[0],
                                    !pending
                                            ? RawData
                                            : PendingData));
            return b;
        }

        /// <summary>
        /// Copies the bytes from the header block's start up to the setup block's start, which is
        /// the range GetDeviceData pairs with the stored header checksum. It reads RawData, or
        /// PendingData when pending is true.
        /// </summary>
        internal override List<byte> BuildStopCommand(FirmwareProfile profile, bool pending = false)
        {
            List<byte> b = new List<byte>();
            b.AddRange(
                       GetByteRange(profile.HeaderBlock[0],
                                    profile.SetupBlock[0] -
                                    profile.HeaderBlock[0],
                                    pending
                                            ? PendingData
                                            : RawData));
            return b;
        }

        protected override bool CanStart(FirmwareProfile profile)
        {
            // Recomputes the setup range checksum and compares its first two bytes with the two
            // stored at SetupChecksum. Any difference returns false, which ParseResponse reports
            // as ERROR_CODES.CALIBRATION.
            byte[] d = ByteConverter.ComputeChecksum(BuildStartCommand(profile).ToArray());
            if ((RawData[Convert.ToInt32(profile.SetupChecksum[0])] != d[0]) ||
                (RawData[Convert.ToInt32(profile.SetupChecksum[0] + 1)] != d[1]))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the checksums side by side in this order: the stored header checksum (2 bytes),
        /// the header checksum recomputed over BuildStopCommand, the stored setup checksum (2
        /// bytes), then the setup checksum recomputed over BuildStartCommand. A caller can compare
        /// each stored pair with the computed bytes that follow it.
        /// </summary>
        internal override List<byte> GetDeviceData(FirmwareProfile profile)
        {
            List<byte> c = new List<byte>(8)
                                   {
                                           RawData[Convert.ToInt32(profile.HeaderChecksum[0])],
                                           RawData[Convert.ToInt32(profile.HeaderChecksum[0]) + 1]
                                   };
            byte[] d = ByteConverter.ComputeChecksum(BuildStopCommand(profile).ToArray());
            c.AddRange(d);
            c.Add(RawData[Convert.ToInt32(profile.SetupChecksum[0])]);
            c.Add(RawData[Convert.ToInt32(profile.SetupChecksum[0]) + 1]);
            d = ByteConverter.ComputeChecksum(BuildStartCommand(profile).ToArray());
            c.AddRange(d);
            return c;
        }

        protected override bool TryReadCalibration(FirmwareProfile profile, int index)
        {
            return false;
        }

        internal override bool IsStreaming()
        {
            return true;
        }

        /// <summary>
        /// Writes the ProductInfo settings into the image and sends the changed blocks. The order
        /// is fixed: checks, field writes, OnConfigure and WriteUserInfo, then the configuration
        /// checksum, which must follow every write inside its range, then WriteChangedBlocks.
        /// </summary>
        internal override ERROR_CODES Connect(FirmwareProfile profile,
                                              ProductInfo productInfo,
                                              DraveFenHandle handle,
                                              bool verify = true)
        {
            ErrorCode = ERROR_CODES.SUCCESS;
            // The image must reach at least to the end of the configuration checksum field; a
            // shorter image returns PRODUCT_NOT_DOWNLOADED before anything is written.
            if (RawData.Count < 
                (long) (profile.ConfigChecksum[0] + profile.ConfigChecksum[1]))
            {
                ErrorCode = ERROR_CODES.PRODUCT_NOT_DOWNLOADED;
                return ErrorCode;
            }
            // Ordinary users are refused in the Ringing or Connecting state. A super user in the
            // Ringing state has logging stopped first, and a failed stop ends the connect with
            // that code.
            if (!ReaderOptions.Instance.SuperUser)
            {
                if ((PasswordBitmask == ModemState.Ringing) ||
                    (PasswordBitmask == ModemState.Connecting))
                {
                    ErrorCode = ERROR_CODES.CONFIG_BLOCKED;
                    return ErrorCode;
                }
            }
            else if (PasswordBitmask == ModemState.Ringing)
            {
                ErrorCode = StopLogging(handle.Channel, profile);
                if (ErrorCode != ERROR_CODES.SUCCESS)
                {
                    return ErrorCode;
                }
            }
            try
            {
                // Delays and intervals are stored as whole minutes: 300000 ms becomes 5, and
                // integer division stores 90000 ms as 1.
                SetByte(profile.StartDelayAddress[0],
                        (byte) (productInfo.StartDelay / 60000u));
                SetByte(profile.LogIntervalAddress[0],
                        (byte) (productInfo.LogInterval / 60000u));
            }
            catch
            {
                ErrorCode = ERROR_CODES.PARAMETER_OUT_OF_RANGE;
            }
            // The first two bytes of DAControl, in the order ByteConverter produces them, become
            // the two DA flag bytes.
            byte[]
                    c =
                            ByteConverter.GetBytes((uint) productInfo.DAControl);
            SetByte(profile.DaFlags1Address[0], c[0]);
            SetByte(profile.DaFlags2Address[0], c[1]);
            // DurationLimit is capped at 20 for firmware 9 and at 45 for firmware 10 (0xa); other
            // versions are written unchanged.
            if ((FirmwareVersion == 0x9) && (productInfo.DurationLimit > 20u))
            {
                productInfo.DurationLimit = 20u;
            }
            if (FirmwareVersion == 0xa)
            {
                if (productInfo.DurationLimit > 45)
                {
                    productInfo.DurationLimit = 45u;
                }
            }
            SetByte(profile.DurationLimitAddress[0],
                    (byte) productInfo.DurationLimit);
            // OnConfigure writes the four alarm settings, and WriteUserInfo is told whether the
            // data is password locked.
            OnConfigure(profile, productInfo, handle);
            WriteUserInfo(profile, productInfo, handle, DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_LOCKED));
            // The checksum covers the pending image from StartDelayAddress up to the checksum
            // field. It is combined into a word with x[0] as the high byte, and a profile whose
            // ConfigChecksum address is 0 skips storing it.
            byte[] x = ByteConverter.ComputeChecksum(ReadResponse(profile, true).ToArray());
            if (profile.ConfigChecksum[0] != 0u)
            {
                SetWord(profile.ConfigChecksum[0],
                        (ushort) ((x[0] << 8) + x[1]));
            }
            // A failed write records a resource string in handle.ErrorDetails and returns the
            // failure code.
            ErrorCode = WriteChangedBlocks(handle.Channel, profile);
            if (ErrorCode != ERROR_CODES.SUCCESS)
            {
                handle.ErrorDetails = ResourceStrings.GetString(8994);
                return ErrorCode;
            }
            // Only a super user can reach the Connecting state here, because ordinary users in
            // that state were turned away above. The extra commands run after the blocks are
            // written.
            if (ReaderOptions.Instance.SuperUser)
            {
                if (PasswordBitmask == ModemState.Connecting)
                {
                    ERROR_CODES y;
                    y = SendSuperUserCommands(profile, handle);
                }
            }
            return ErrorCode;
        }

        /// <summary>
        /// Rebuilds DaySummary from RawData: the four alarm settings, the DA flag bytes, the run
        /// time and up to 45 daily records. Any exception stops decoding, leaves DaySummary with
        /// whatever was added so far and sets ERROR_GETTING_DAYSTATS.
        /// </summary>
        internal override void SetDacControl(FirmwareProfile profile,
                                             DACONTROL_FLAGS flags)
        {
            DaySummary = new TicDaySummary();
            TicAlarmSettings[] tasArr = new TicAlarmSettings[4];
            int c = 0;
            int d = 1;
            int e = 2;
            int f = 3;
            // c, d, e and f map hardware alarms 1 to 4 onto list slots. Firmware 9 swaps alarm 1
            // with 2 and alarm 3 with 4, matching OnConfigure and ReadAlertSettings.
            if (FirmwareVersion == 0x9)
            {
                c = 1;
                d = 0;
                e = 3;
                f = 2;
            }
            try
            {
                tasArr[c] = new TicAlarmSettings();
                // Thresholds are signed 16-bit values in 1/80 of a degree Celsius, so a raw 2000
                // becomes 25.0.
                tasArr[c].AlarmThreshHold =
                        ByteConverter.ToSigned(Convert.ToUInt16(
                                ByteConverter.ToUInt32(
                                        GetByteRange(profile.Alarm1Threshold[0],
                                                     profile.Alarm1Threshold[1],
                                                     RawData)))) / 80.0;
                tasArr[c].AlarmDelayCount =
                        Convert.ToUInt16(ByteConverter.ToUInt32(
                                GetByteRange(profile.Alarm1Delay[0],
                                             profile.Alarm1Delay[1],
                                             RawData)));
                tasArr[c].AlarmControlFlag =
                        (ALARM_CONTROL_FLAG)
                        RawData[Convert.ToInt32(profile.Alarm1Control[0])];
                tasArr[d] = new TicAlarmSettings();
                tasArr[d].AlarmThreshHold =
                        ByteConverter.ToSigned(Convert.ToUInt16(
                                ByteConverter.ToUInt32(
                                        GetByteRange(profile.Alarm2Threshold[0],
                                                     profile.Alarm2Threshold[1],
                                                     RawData)))) / 80.0;
                tasArr[d].AlarmDelayCount =
                        Convert.ToUInt16(ByteConverter.ToUInt32(
                                GetByteRange(profile.Alarm2Delay[0],
                                             profile.Alarm2Delay[1],
                                             RawData)));
                tasArr[d].AlarmControlFlag =
                        (ALARM_CONTROL_FLAG)
                        RawData[Convert.ToInt32(profile.Alarm2Control[0])];
                tasArr[e] = new TicAlarmSettings();
                tasArr[e].AlarmThreshHold =
                        ByteConverter.ToSigned(Convert.ToUInt16(
                                ByteConverter.ToUInt32(
                                        GetByteRange(profile.Alarm3Threshold[0],
                                                     profile.Alarm3Threshold[1],
                                                     RawData)))) / 80.0;
                tasArr[e].AlarmDelayCount =
                        Convert.ToUInt16(ByteConverter.ToUInt32(
                                GetByteRange(profile.Alarm3Delay[0],
                                             profile.Alarm3Delay[1],
                                             RawData)));
                tasArr[e].AlarmControlFlag =
                        (ALARM_CONTROL_FLAG)
                        RawData[Convert.ToInt32(profile.Alarm3Control[0])];
                tasArr[f] = new TicAlarmSettings();
                tasArr[f].AlarmThreshHold =
                        ByteConverter.ToSigned(Convert.ToUInt16(
                                ByteConverter.ToUInt32(
                                        GetByteRange(profile.Alarm4Threshold[0],
                                                     profile.Alarm4Threshold[1],
                                                     RawData)))) / 80.0;
                tasArr[f].AlarmDelayCount =
                        Convert.ToUInt16(ByteConverter.ToUInt32(
                                GetByteRange(profile.Alarm4Delay[0],
                                             profile.Alarm4Delay[1],
                                             RawData)));
                tasArr[f].AlarmControlFlag =
                        (ALARM_CONTROL_FLAG)
                        RawData[Convert.ToInt32(profile.Alarm4Control[0])];
                // Values are converted from Celsius only when another scale is selected; the daily
                // temperatures below follow the same rule.
                if (SelectedScale != SENSOR_SCALE.CELSIUS)
                {
                    tasArr[c].AlarmThreshHold =
                            SensorMath.ConvertTemperature(tasArr[c].AlarmThreshHold,
                                                          SENSOR_SCALE.CELSIUS,
                                                          SelectedScale);
                    tasArr[d].AlarmThreshHold =
                            SensorMath.ConvertTemperature(tasArr[d].AlarmThreshHold,
                                                          SENSOR_SCALE.CELSIUS,
                                                          SelectedScale);
                    tasArr[e].AlarmThreshHold =
                            SensorMath.ConvertTemperature(tasArr[e].AlarmThreshHold,
                                                          SENSOR_SCALE.CELSIUS,
                                                          SelectedScale);
                    tasArr[f].AlarmThreshHold =
                            SensorMath.ConvertTemperature(tasArr[f].AlarmThreshHold,
                                                          SENSOR_SCALE.CELSIUS,
                                                          SelectedScale);
                }
                // Slots are added in index order, so after the firmware 9 swap the list is ordered
                // by slot, not by hardware alarm number.
                DaySummary.AlarmSettings.Add(tasArr[0]);
                DaySummary.AlarmSettings.Add(tasArr[1]);
                DaySummary.AlarmSettings.Add(tasArr[2]);
                DaySummary.AlarmSettings.Add(tasArr[3]);
                DaySummary.TicDAFlags1 =
                        (TIC_DA_FLAGS1)
                        RawData[Convert.ToInt32(profile.DaFlags1Address[0])];
                DaySummary.TicDAFlags2 =
                        (TIC_DA_FLAGS2)
                        RawData[Convert.ToInt32(profile.DaFlags2Address[0])];
                ushort num = Convert.ToUInt16(profile.DayStatsBlock[0]);
                byte num2 = 0;
                DaySummary.RunTime =
                        Convert.ToUInt16(ByteConverter.ToUInt32(
                                GetByteRange(profile.RunTimeAddress[0],
                                             profile.RunTimeAddress[1],
                                             RawData)));
                // Header byte 7 gives the number of stored day records and is capped at 45 to
                // bound the scan.
                DaySummary.NumberDayStats =
                        HeaderBytes[7];
                if (DaySummary.NumberDayStats > 45)
                {
                    DaySummary.NumberDayStats = 45;
                }
                // num walks the record starts and num3 marks the end of the last counted record.
                // With a block start of 0x400, 3 records and 20-byte records, num3 is 0x400 + 60 =
                // 0x43C. A sum above 65535 throws in Convert.ToUInt16 and lands in the catch.
                ushort num3 = Convert.ToUInt16(num +
                                               (DaySummary.NumberDayStats *
                                                profile.DayStatsBlock[1]));
                bool flag = false;
                while (!flag && (num < num3))
                {
                    // A record whose max or min temperature word is 0xFFFF counts as unwritten,
                    // and the scan stops there even if the header counted more records.
                    if (((RawData[num + 16] == 0xff) &&
                         (RawData[num + 0x11] == 0xff)) ||
                        ((RawData[num + 0x12] == 0xff) &&
                         (RawData[num + 0x13] == 0xff)))
                    {
                        flag = true;
                    }
                    else
                    {
                        TicDayStats stats = new TicDayStats();
                        TicAlarmStats[] statsArray = new TicAlarmStats[4];
                        statsArray[c] = new TicAlarmStats();
                        // Each record starts with four pairs of 2-byte words, a readings count
                        // then a triggered time, at offsets 0 to 14. A count of 0xFFFF is stored
                        // as 0.
                        statsArray[c].AlarmReadingsCount =
                                Convert.ToUInt16(ByteConverter.ToUInt32(
                                        GetByteRange(num, 2, RawData)));
                        if (statsArray[c].AlarmReadingsCount == 0xffff)
                        {
                            statsArray[c].AlarmReadingsCount = 0;
                        }
                        statsArray[c].AlarmTriggeredTime =
                                Convert.ToUInt16(ByteConverter.ToUInt32(
                                        GetByteRange(Convert.ToUInt16(num + 2), 2, RawData)));
                        statsArray[d] = new TicAlarmStats();
                        statsArray[d].AlarmReadingsCount =
                                Convert.ToUInt16(ByteConverter.ToUInt32(
                                        GetByteRange(Convert.ToUInt16(num + 4), 2, RawData)));
                        if (statsArray[d].AlarmReadingsCount == 0xffff)
                        {
                            statsArray[d].AlarmReadingsCount = 0;
                        }
                        statsArray[d].AlarmTriggeredTime =
                                Convert.ToUInt16(ByteConverter.ToUInt32(
                                        GetByteRange(Convert.ToUInt16(num + 6), 2, RawData)));
                        statsArray[e] = new TicAlarmStats();
                        statsArray[e].AlarmReadingsCount =
                                Convert.ToUInt16(ByteConverter.ToUInt32(
                                        GetByteRange(Convert.ToUInt16(num + 8), 2, RawData)));
                        if (statsArray[e].AlarmReadingsCount == 0xffff)
                        {
                            statsArray[e].AlarmReadingsCount = 0;
                        }
                        statsArray[e].AlarmTriggeredTime =
                                Convert.ToUInt16(ByteConverter.ToUInt32(
                                        GetByteRange(Convert.ToUInt16(num + 10), 2, RawData)));
                        statsArray[f] = new TicAlarmStats();
                        statsArray[f].AlarmReadingsCount =
                                Convert.ToUInt16(ByteConverter.ToUInt32(
                                        GetByteRange(Convert.ToUInt16(num + 12), 2, RawData)));
                        if (statsArray[f].AlarmReadingsCount == 0xffff)
                        {
                            statsArray[f].AlarmReadingsCount = 0;
                        }
                        statsArray[f].AlarmTriggeredTime =
                                Convert.ToUInt16(ByteConverter.ToUInt32(
                                        GetByteRange(Convert.ToUInt16(num + 14), 2, RawData)));
                        stats.AlarmStats.Add(statsArray[0]);
                        stats.AlarmStats.Add(statsArray[1]);
                        stats.AlarmStats.Add(statsArray[2]);
                        stats.AlarmStats.Add(statsArray[3]);
                        // Daily temperatures sit in the upper 13 bits of a signed word, in tenths
                        // of a degree: 0x07D0 (2000) shifts right by 3 to 250 and gives 25.0. Max
                        // is at offset 16 and min at offset 18.
                        stats.DayMaxTemperature = (short)
                                (ByteConverter.ToSigned(
                                        Convert.ToUInt16(ByteConverter.ToUInt32(
                                                GetByteRange(Convert.ToUInt16(num + 16), 2, RawData))))
                                 >> 3)/10.0;
                        stats.DayMinTemperature = (short)
                                (ByteConverter.ToSigned(
                                        Convert.ToUInt16(ByteConverter.ToUInt32(
                                                GetByteRange(Convert.ToUInt16(num + 18), 2, RawData))))
                                 >> 3)/10.0;
                        if (SelectedScale != SENSOR_SCALE.CELSIUS)
                        {
                            stats.DayMaxTemperature =
                                    SensorMath.ConvertTemperature(stats.DayMaxTemperature,
                                                                  SENSOR_SCALE.CELSIUS,
                                                                  SelectedScale);
                            stats.DayMinTemperature =
                                    SensorMath.ConvertTemperature(stats.DayMinTemperature,
                                                                  SENSOR_SCALE.CELSIUS,
                                                                  SelectedScale);
                        }
                        DaySummary.DayStats.Add(stats);
                        num2++;
                    }
                    // Advances by the record size in DayStatsBlock[1]. Records are appended only
                    // in the else branch, so DayStats may end up shorter than NumberDayStats.
                    num = Convert.ToUInt16(num + profile.DayStatsBlock[1]);
                }
            }
            catch
            {
                ErrorCode = ERROR_CODES.ERROR_GETTING_DAYSTATS;
            }
        }

        /// <summary>
        /// Reports success without decoding any readings.
        /// </summary>
        internal override ERROR_CODES DecodeReadings(FirmwareProfile profile,
                                                     ref ProductInfo productInfo,
                                                     SerialDeviceBase device,
                                                     DraveFenHandle handle)
        {
            return ERROR_CODES.SUCCESS;
        }

        internal override bool BuildOutputBuffer(SerialDeviceBase device,
                                                 FirmwareProfile profile,
                                                 bool full = false)
        {
            // Reads the register range (RegisterBlock start plus length bytes from address 0)
            // through Register2 and appends it to DataBuffer. The count check covers the whole
            // buffer, so it measures this read only when DataBuffer starts empty. A short read
            // returns false.
            DataBuffer.AddRange(device.ReadMemory(0,
                                                  (ushort)
                                                  (profile.RegisterBlock[0] +
                                                   profile.RegisterBlock[1]),
                                                  RegisterIndex.Register2));
            if (DataBuffer.Count < (long)(profile.RegisterBlock[0] + profile.RegisterBlock[1]) )
            {
                return false;
            }
            return true;
        }

        internal override START_METHOD GetStartMethod()
        {
            // Loggers in this family always report BUTTON_SLEEP here, while ParseResponse
            // advertises BUTTON as the supported method.
            return START_METHOD.BUTTON_SLEEP;
        }

        protected override bool CanConfigure(FirmwareProfile profile)
        {
            return true;
        }

        /// <summary>
        /// Copies the configuration range from StartDelayAddress up to the configuration checksum,
        /// from RawData or from PendingData when pending is true. Connect checksums the pending
        /// copy.
        /// </summary>
        internal override List<byte> ReadResponse(FirmwareProfile profile, bool pending = false)
        {
            List<byte> b = new List<byte>();
            b.AddRange(
                       GetByteRange(profile.StartDelayAddress[0],
                                    profile.ConfigChecksum[0] -
                                    profile.StartDelayAddress[0],
                                    !pending
                                            ? RawData
                                            : PendingData));
            return b;
        }

        /// <summary>
        /// Builds a full memory image in device-address order and fills the parts it does not read
        /// with zeros. The order is: the info block from address 0, zeros up to DataBlockStart,
        /// DataBuffer, zeros from DataBlockEnd to the header checksum, the range from the header
        /// checksum to the end of the configuration checksum, zeros up to the day stats block, then
        /// day stats up to length. List positions equal device addresses only if each read returns
        /// its full length and DataBuffer spans exactly DataBlockStart to DataBlockEnd.
        /// </summary>
        internal override List<byte> EncodeRequest(SerialDeviceBase device,
                                                   int length,
                                                   FirmwareProfile profile)
        {
            List<byte> bytes = new List<byte>(device.ReadMemory(0,
                                                                (ushort)
                                                                (profile.InfoBlock[0] +
                                                                 profile.InfoBlock[1]),
                                                                RegisterIndex.Register1,
                                                                MaxReceive));
            for (int i = Convert.ToInt32(profile.InfoBlock[0] + profile.InfoBlock[1]);
                 i < Convert.ToInt32(profile.DataBlockStart[0]);
                 i++)
            {
                bytes.Add((byte) 0);
            }
            bytes.AddRange(DataBuffer);
            for (int j = Convert.ToInt32(profile.DataBlockEnd[0]);
                 j < Convert.ToInt32(profile.HeaderChecksum[0]);
                 j++)
            {
                bytes.Add((byte) 0);
            }
            bytes.AddRange(device.ReadMemory(
                                             (ushort) profile.HeaderChecksum[0],
                                             (ushort)(
                                                     (profile.ConfigChecksum[0] +
                                                      profile.ConfigChecksum[1]) -
                                                     profile.HeaderChecksum[0]),
                                             RegisterIndex.Register1,
                                             MaxReceive));
            for (int k = Convert.ToInt32(profile.ConfigChecksum[0] + profile.ConfigChecksum[1]);
                 k < profile.DayStatsBlock[0];
                 k++)
            {
                bytes.Add((byte) 0);
            }
            // Day statistics are read only when length reaches past the block's start. For
            // example, a start of 0x400 and a length of 0x460 reads 0x60 bytes.
            if (length > profile.DayStatsBlock[0])
            {
                bytes.AddRange(device.ReadMemory(
                                                 profile.DayStatsBlock[0],
                                                 (ushort)(length - profile.DayStatsBlock[0]),
                                                 RegisterIndex.Register1, MaxReceive));
            }
            return bytes;
        }

        /// <summary>
        /// Sends the EncodeCalibrationIndex values for 8 through 15 to the command address, the
        /// byte 57 to the service address, then the values for 1 and 2, and finally calls
        /// ReadDeviceStatus. The first failing write returns its code and skips the rest.
        /// </summary>
        private ERROR_CODES SendSuperUserCommands(FirmwareProfile profile, DraveFenHandle handle)
        {
            for (int i = 8; i < 16; i++)
            {
                ErrorCode = WriteByteAt(handle.Channel, EncodeCalibrationIndex(i), profile.CommandAddress[0]);
                if (ErrorCode != ERROR_CODES.SUCCESS)
                {
                    return ErrorCode;
                }
            }
            byte serviceValue = 57;
            ErrorCode = WriteByteAt(handle.Channel, serviceValue, profile.ServiceAddress[0]);
            if (ErrorCode != ERROR_CODES.SUCCESS)
            {
                return ErrorCode;
            }
            for (int i = 1; i < 3; i++)
            {
                ErrorCode = WriteByteAt(handle.Channel, EncodeCalibrationIndex(i), profile.CommandAddress[0]);
                if (ErrorCode != ERROR_CODES.SUCCESS)
                {
                    return ErrorCode;
                }
            }
            ErrorCode = ReadDeviceStatus(handle.Channel, profile);
            return ErrorCode;
        }

        internal override void WriteRegisters(SerialDeviceBase device,
                                              FirmwareProfile profile,
                                              List<byte> buffer)
        {
            List<byte> list = new List<byte>();
            list.AddRange(
                          GetByteRange(0, 
                                       profile.RegisterBlock[0] +
                                       profile.RegisterBlock[1], 
                                       buffer));
            // Writes back the same range BuildOutputBuffer reads: the first RegisterBlock start
            // plus length bytes of buffer, at address 0.
            WriteBytesAt(device, list, 0);
        }

        /// <summary>
        /// Writes the four alarm control bytes, delays and thresholds from productInfo into the
        /// image. It uses the same firmware 9 slot swap as ReadAlertSettings, so a write followed
        /// by a read returns the same slots.
        /// </summary>
        protected override void OnConfigure(FirmwareProfile profile,
                                            ProductInfo productInfo,
                                            DraveFenHandle handle)
        {
            int a = 0;
            int b = 1;
            int c = 2;
            int d = 3;
            if (FirmwareVersion == 9)
            {
                a = 1;
                b = 0;
                c = 3;
                d = 2;
            }
            SetByte(profile.Alarm1Control[0],
                    (byte) productInfo.AlertControl[a]);
            SetByte(profile.Alarm2Control[0],
                    (byte) productInfo.AlertControl[b]);
            SetByte(profile.Alarm3Control[0],
                    (byte) productInfo.AlertControl[c]);
            SetByte(profile.Alarm4Control[0],
                    (byte) productInfo.AlertControl[d]);
            SetWord(profile.Alarm1Delay[0],
                    productInfo.AlertDelay[a]);
            SetWord(profile.Alarm2Delay[0],
                    productInfo.AlertDelay[b]);
            SetWord(profile.Alarm3Delay[0],
                    productInfo.AlertDelay[c]);
            SetWord(profile.Alarm4Delay[0],
                    productInfo.AlertDelay[d]);
            // Each threshold is converted from the first sensor's units to Celsius, scaled by 80,
            // truncated to a short and stored as its unsigned bit pattern, so 25.0 degrees Celsius
            // becomes 2000 (0x07D0). productInfo.Sensors must hold at least one sensor.
            ushort num = ByteConverter.ToUnsigned((short) (
                SensorMath.ConvertTemperature(productInfo.AlertThreshold[a],
                    productInfo.Sensors[0].MeasurementUnits, SENSOR_SCALE.CELSIUS) * 80.0));
            ushort num2 = ByteConverter.ToUnsigned((short) (SensorMath.ConvertTemperature(
                                                                productInfo.AlertThreshold[b],
                                                                productInfo.Sensors[0].MeasurementUnits,
                                                                SENSOR_SCALE.CELSIUS)* 80.0));
            ushort num3 = ByteConverter.ToUnsigned((short) (SensorMath.ConvertTemperature(productInfo.AlertThreshold[c],
                                                                productInfo.Sensors[0]
                                                                        .MeasurementUnits,
                                                                SENSOR_SCALE.CELSIUS) * 80.0));
            ushort num4 = ByteConverter.ToUnsigned((short) (SensorMath.ConvertTemperature(productInfo.AlertThreshold[d],
                                                                productInfo.Sensors[0]
                                                                        .MeasurementUnits,
                                                                SENSOR_SCALE.CELSIUS) * 80.0));
            SetWord(profile.Alarm1Threshold[0], num);
            SetWord(profile.Alarm2Threshold[0], num2);
            SetWord(profile.Alarm3Threshold[0], num3);
            SetWord(profile.Alarm4Threshold[0], num4);
        }

        internal override ERROR_CODES ReadDeviceStatus(SerialDeviceBase device,
                                                       FirmwareProfile profile)
        {
            // Status is requested only when header byte 3 is not 1. ParseResponse treats a 1 there
            // as logging in progress, and this method returns FAILURE in that case.
            if (HeaderBytes[3] != 0x1)
            {
                return device.RequestStatus();
            }
            return ERROR_CODES.FAILURE;
        }

        internal override ERROR_CODES StopLogging(SerialDeviceBase device,
                                                  FirmwareProfile profile,
                                                  bool force = false)
        {
            // Only a logger whose header byte 3 is 1 (logging) is stopped, by writing 6 to the
            // command address. Any other state returns FAILURE without writing, and a successful
            // write sets StoppedLogging.
            if (HeaderBytes[3] == 0x1)
            {
                ErrorCode = WriteByteAt(device, 6, profile.CommandAddress[0]);
                if (ErrorCode != ERROR_CODES.SUCCESS)
                {
                    ErrorDetails = ResourceStrings.GetString(0xb37);
                }
                else
                {
                    StoppedLogging = true;
                }
                return ErrorCode;
            }
            return ERROR_CODES.FAILURE;
        }

        /// <summary>
        /// Decodes alarm controls, delays and thresholds into productInfo, the inverse of
        /// OnConfigure, including the firmware 9 slot swap. Thresholds are divided by 80 to give
        /// Celsius and converted when another scale is selected.
        /// </summary>
        protected void ReadAlertSettings(FirmwareProfile profile, ref ProductInfo productInfo)
        {
            int a = 0;
            int b = 1;
            int c = 2;
            int d = 3;
            if (FirmwareVersion == 9)
            {
                a = 1;
                b = 0;
                c = 3;
                d = 2;
            }
            productInfo.AlertControl[a] = (ALERT_CONTROL) RawData[Convert.ToInt32(profile.Alarm1Control[0])];
            productInfo.AlertControl[b] = (ALERT_CONTROL) RawData[Convert.ToInt32(profile.Alarm2Control[0])];
            productInfo.AlertControl[c] = (ALERT_CONTROL) RawData[Convert.ToInt32(profile.Alarm3Control[0])];
            productInfo.AlertControl[d] = (ALERT_CONTROL) RawData[Convert.ToInt32(profile.Alarm4Control[0])];
            productInfo.AlertDelay[a] = (ushort) ByteConverter.ToUInt32(
                    GetByteRange(profile.Alarm1Delay[0], profile.Alarm1Delay[1], RawData));
            productInfo.AlertDelay[b] = (ushort) ByteConverter.ToUInt32(
                    GetByteRange(profile.Alarm2Delay[0], profile.Alarm2Delay[1], RawData));
            productInfo.AlertDelay[c] = (ushort) ByteConverter.ToUInt32(
                    GetByteRange(profile.Alarm3Delay[0], profile.Alarm3Delay[1], RawData));
            productInfo.AlertDelay[d] = (ushort) ByteConverter.ToUInt32(
                    GetByteRange(profile.Alarm4Delay[0], profile.Alarm4Delay[1], RawData));
            productInfo.AlertThreshold[a] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToUInt32(
                    GetByteRange(profile.Alarm1Threshold[0], profile.Alarm1Threshold[1], RawData)))) / 80.0;
            productInfo.AlertThreshold[b] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToUInt32(
                    GetByteRange(profile.Alarm2Threshold[0], profile.Alarm2Threshold[1], RawData)))) / 80.0;
            productInfo.AlertThreshold[c] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToUInt32(
                    GetByteRange(profile.Alarm3Threshold[0], profile.Alarm3Threshold[1], RawData)))) / 80.0;
            productInfo.AlertThreshold[d] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToUInt32(
                    GetByteRange(profile.Alarm4Threshold[0], profile.Alarm4Threshold[1], RawData)))) / 80.0;
            if (SelectedScale != SENSOR_SCALE.CELSIUS)
            {
                for (int i = 0; i < 4; i++)
                {
                    productInfo.AlertThreshold[i] =
                            SensorMath.ConvertTemperature(productInfo.AlertThreshold[i],
                                                          SENSOR_SCALE.CELSIUS,
                                                          SelectedScale);
                }
            }
        }

        /// <summary>
        /// Fills productInfo from RawData. A setup checksum mismatch sets CALIBRATION, but decoding
        /// carries on. ReadAlertSettings must run before AddTemperatureSensor, which reads the
        /// alert control slots it fills.
        /// </summary>
        protected override ERROR_CODES ParseResponse(FirmwareProfile profile,
                                                     ref ProductInfo productInfo,
                                                     List<byte> buffer)
        {
            ERROR_CODES result = ERROR_CODES.SUCCESS;
            // Battery figures are fixed values: 0 when the Share access flag is set, and 1000 and
            // 300 otherwise.
            if (UStatus.HasFlag(AccessFlags.Share))
            {
                productInfo.Battery = 0;
                productInfo.BatteryVoltage = 0;
            }
            else
            {
                productInfo.Battery = 1000;
                productInfo.BatteryVoltage = 300;
            }
            productInfo.ProfileNumber = (ushort) ByteConverter.ToUInt32(
                    GetByteRange(profile.ProfileNumberAddress[0], profile.ProfileNumberAddress[1], RawData));
            productInfo.ExtraFlags = EXTRA_FLAGS.FIXED_CELL | EXTRA_FLAGS.EXPANDED_DELAY_VALUES;
            // Start delay and log interval are stored in minutes and scaled back to milliseconds,
            // the inverse of Connect: a stored 5 gives 300000.
            productInfo.StartDelay = ByteConverter.ToUInt32(
                    GetByteRange(profile.StartDelayAddress[0], profile.StartDelayAddress[1], RawData)) * 60000u;
            productInfo.LogInterval = ByteConverter.ToUInt32(
                    GetByteRange(profile.LogIntervalAddress[0], profile.LogIntervalAddress[1], RawData)) * 60000u;
            // A 17 in header byte 3 leaves the start method undefined, and any other value reports
            // a button start. A 1 also marks logging in progress.
            productInfo.StartMethod = HeaderBytes[3] != 17
                                              ? START_METHOD.BUTTON
                                              : START_METHOD.UNDEFINED;
            productInfo.StartMethodSupported = START_METHOD.BUTTON;
            if (HeaderBytes[3] == 1)
            {
                productInfo.DeviceFlags |= DEVICE_FLAGS.LOGGING_CURRENTLY;
            }
            productInfo.DeviceFlags |= DEVICE_FLAGS.DOWNLOAD_STOP;
            if (!CanStart(profile))
            {
                result = ERROR_CODES.CALIBRATION;
            }
            ReadAlertSettings(profile, ref productInfo);
            AddTemperatureSensor(ref productInfo, profile);
            ReadSensorTable(profile);
            return result;
        }

        internal override bool IsValidSensorId(byte value)
        {
            return false;
        }

        internal override bool IsValidChannel(byte value)
        {
            return true;
        }

        internal override bool IsValidRegister(byte value)
        {
            // Accepts registers 0, 1 and 255 only.
            return value <= 1 || value == 255;
        }

        internal override bool IsValidCommand(byte value)
        {
            return true;
        }
    }
}
