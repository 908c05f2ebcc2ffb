/*
 * A logger device base that supplies the device-specific parts of CalibrationReaderBase: fixed
 * size limits, CRC checks over regions of RawData, building an address-aligned memory image,
 * parsing it into ProductInfo, and writing configuration, clock and alarm values back. Region
 * addresses come from FirmwareProfile arrays, where element 0 is an address and element 1, where
 * used, is added as a byte count. ParseResponse caches MinMaxControl from RawData, and Disconnect
 * later edits and writes it back. Many branches depend on RevisionMajor, RevisionMinor and
 * FormatVersion, and SetChannelMode changes FormatVersion before recomputing the alarm CRC that
 * ReadResponse defines.
 */
using System;
using System.Collections.Generic;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    internal abstract class LoggerDevice : CalibrationReaderBase
	{
        /// <summary>
        /// Result of the most recent memory-segment check in CanStart, possibly replaced by the
        /// TryReadCalibration retry; it is private and is read only inside CanStart.
        /// </summary>
        private bool memoryCrcValid;
        private bool passwordCrcValid;

        protected LoggerDevice()
            : base()
        {
        }

        /// <summary>
        /// Sealed, so derived devices cannot change these limits. LoadProductInfo copies the
        /// interval, record-delay and byte-count values into ProductInfo, so a change here is what
        /// callers see as the device's capabilities.
        /// </summary>
        protected sealed override void InitializeDefaults()
        {
			this.MinLogInterval = 30000;
			this.MaxLogInterval = 65534000;
			this.MaxRecordDelay = 65534000;
			this.PasswordBytes = 6;
			this.UserInfoBytes = 38;
			this.ChannelInfoBytes = 10;
			this.MaxBuffer = 7840;
        }

        protected override bool SupportsBulkRead()
        {
            return false;
        }

        /// <summary>
        /// Both inputs are bytes scaled to 0..1 by dividing by 255. Example: a current byte of 128
        /// gives 0.502 and header byte 14 of 51 gives 0.2, so 260 * 0.498 / 0.8 = 161.86, which is
        /// truncated to 161. ParseResponse calls this only when RevisionMajor is 0.
        /// </summary>
        protected override ushort CalculateBatteryCapacity(FirmwareProfile Func_Data)
		{
            double ibatt = 0;
            double vref = 0;
            // While the status reports Busy or Error, the current byte is taken from
            // HeaderBytes[13] instead of the RawData address given by ADC[0].
            if (this.LTStatus.HasFlag(StatusFlags.Busy) || this.LTStatus.HasFlag(StatusFlags.Error))
		    {
                ibatt = Convert.ToDouble(this.HeaderBytes[13]) / 255;
            }
		    else
		    {
                ibatt = Convert.ToDouble(this.RawData[Convert.ToInt32(Func_Data.ADC[0])]) / 255;
            }

            vref = Convert.ToDouble(this.HeaderBytes[14]) / 255;
            return (ushort)(260 * (1 - ibatt) / (1 - vref));
        }

		/// <summary>
		/// Returns the bytes from LayoutStart[0] through the end of the last field (LayoutEnd[0] +
		/// LayoutEnd[1]), which is the range covered by the CRC stored at CRC[0]. Example: start 64
		/// and LayoutEnd {120, 2} give length 58, covering addresses 64..121. PushZeros reads
		/// PendingData instead of RawData.
		/// </summary>
		internal override List<byte> BuildStartCommand(FirmwareProfile Func_Data, bool PushZeros = false)
        {
            List<byte> buffer = new List<byte>();

            uint start = Func_Data.LayoutStart[0];
            uint len = (Func_Data.LayoutEnd[0] - Func_Data.LayoutStart[0]) + Func_Data.LayoutEnd[1];

            List<byte> RamToUse = PushZeros == false ? RawData : PendingData;
            buffer.AddRange(GetByteRange(start, len, RamToUse));

            return buffer;
        }

        /// <summary>
        /// Covers PasswordLayout[0] up to, but not including, PasswordCRC[0], so the stored CRC
        /// bytes are left out of their own checksum.
        /// </summary>
        internal override List<byte> BuildStopCommand(FirmwareProfile Func_Data, bool PushZeros = false)
        {
            List<byte> buffer = new List<byte>();

            uint start = (Func_Data.PasswordLayout[0]);
            uint len = (Func_Data.PasswordCRC[0] - Func_Data.PasswordLayout[0]);

            List<byte> RamToUse = PushZeros == false ? RawData : PendingData;
            buffer.AddRange(GetByteRange(start, len, RamToUse));

            return buffer;
        }

        /// <summary>
        /// Returns false only when both CRCs fail. A failed memory CRC is retried through
        /// TryReadCalibration, whose result replaces the first test. A failed password CRC sets
        /// CalibrationPending but still allows a start if the memory segment is valid.
        /// </summary>
        protected override bool CanStart(FirmwareProfile Func_Data)
        {
            memoryCrcValid = TestMemorySegmentCRC(Func_Data);

            if (memoryCrcValid == false)
            {
                memoryCrcValid = TryReadCalibration(Func_Data, 0);
            }

            passwordCrcValid = TestPasswordCRC(Func_Data);
            if (passwordCrcValid == false)
            {
                CalibrationPending = true;
            }

            if (passwordCrcValid == true || memoryCrcValid == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Produces stored and computed CRCs side by side: the two stored layout CRC bytes, the
        /// computed layout CRC, the two stored password CRC bytes, then the computed password CRC.
        /// The initial capacity of 8 is only a hint, and the list grows if the CRC arrays are
        /// longer. Stored values always come from RawData.
        /// </summary>
        internal override List<byte> GetDeviceData(FirmwareProfile Func_Data)
        {
            List<byte> dataset = new List<byte>(8) { RawData[Convert.ToInt32(Func_Data.CRC[0])], RawData[Convert.ToInt32(Func_Data.CRC[0]) + 1] };

			byte[] crc = ByteConverter.GenerateReverseCRCArray(BuildStartCommand(Func_Data).ToArray());
            dataset.AddRange(crc);

            dataset.Add(RawData[Convert.ToInt32(Func_Data.PasswordCRC[0])]);
            dataset.Add(RawData[Convert.ToInt32(Func_Data.PasswordCRC[0]) + 1]);

            crc = ByteConverter.GenerateReverseCRCArray(BuildStopCommand(Func_Data).ToArray());
            dataset.AddRange(crc);

            return dataset;
        }

        protected override byte GetPadByte(FirmwareProfile Func_Data)
        {
            return 1;
        }

        /// <summary>
        /// Passes only if both bytes match: crc[0] against the byte at CRC[0] and crc[1] against
        /// the next address. This means the stored CRC must be in the same byte order as the
        /// generated array.
        /// </summary>
        private bool TestMemorySegmentCRC(FirmwareProfile Func_Data)
        {
            byte[] crc = ByteConverter.GenerateReverseCRCArray(BuildStartCommand(Func_Data).ToArray());

            if (this.RawData[Convert.ToInt32(Func_Data.CRC[0])] == crc[0])
            {
                if (this.RawData[Convert.ToInt32(Func_Data.CRC[0] + 1)] == crc[1])
                {
                    return true;
                }
            }

            return false;
        }

        private bool TestPasswordCRC(FirmwareProfile Func_Data)
        {
            byte[] crc = ByteConverter.GenerateReverseCRCArray(BuildStopCommand(Func_Data).ToArray());

            if (this.RawData[Convert.ToInt32(Func_Data.PasswordCRC[0])] == crc[0])
            {
                if (this.RawData[Convert.ToInt32(Func_Data.PasswordCRC[0] + 1)] == crc[1])
                {
                    return true;
                }
            }

            return false;
        }

        internal override bool IsStreaming()
        {
            return true;
        }

        internal override StatusFlags GetDefaultStatus()
        {
            return (StatusFlags.Ready | StatusFlags.Busy | StatusFlags.Reserved);
        }

        /// <summary>
        /// Nothing is written unless RevisionMajor &gt; 1 and RevisionMinor &gt; 4. Within that,
        /// FormatVersion &gt; 4 writes the LCD characters and day-alarm fields, and RevisionMinor
        /// &gt; 5 with a format above 2 other than 5 rewrites MinMaxControl. The returned ErrorCode
        /// is not set here.
        /// </summary>
        internal override ERROR_CODES Disconnect(FirmwareProfile Func_Data, ProductInfo log_info, DraveFenHandle draveFen)
        {
            if (RevisionMajor > 1)
            {
                if (RevisionMinor > 4)
                {
                    if (this.FormatVersion > 4)
                    {
                        WriteMemory(Func_Data.CustomChar1[0], log_info.LCDCustomChars[0]);
                        WriteMemory(Func_Data.CustomChar2[0], log_info.LCDCustomChars[1]);

                        WriteMemory(Func_Data.DayAlarmIndications[0], log_info.DayAlarmControl);
                        WriteMemory(Func_Data.DayAlarmHour[0], log_info.DayAlarmHour);
                        WriteMemory(Func_Data.DayAlarmMinute[0], log_info.DayAlarmMinute);
                    }

                    if (RevisionMinor > 5)
                    {
						if ((this.FormatVersion > 2 && this.FormatVersion != 5))
                        {
                            // The Faulted bit has inverted sense: clearing it goes with the beeper
                            // being enabled, and setting it means the beeper is off.
                            if (log_info.AlertControl[0].HasFlag(ALERT_CONTROL.ENABLE_BEEPER))
                            {
                                MinMaxControl &= ~LineState.Faulted;
                            }
                            else
                            {
                                this.MinMaxControl |= LineState.Faulted;
                            }

                            // ParseResponse reports CAN_RESET_MINMAX when Listening is clear, so
                            // clearing Listening and Waiting here keeps that flag consistent
                            // across a read and a write.
                            if (log_info.DeviceFlags.HasFlag(DEVICE_FLAGS.CAN_RESET_MINMAX))
                            {
                                MinMaxControl &= ~LineState.Listening;
                                MinMaxControl &= ~LineState.Waiting;
                            }
                            else
                            {
                                this.MinMaxControl |= LineState.Listening;
                                this.MinMaxControl |= LineState.Waiting;
                            }

                            // Relies on MinMaxControl already holding the device byte, which
                            // ParseResponse loads from RawData.
                            WriteMemory(Func_Data.MinMaxControl[0], (byte)MinMaxControl);
                        }
                    }
                }
            }

            return this.ErrorCode;
        }

        /// <summary>
        /// Writes the host time as second, minute and hour followed by a weekday byte at
        /// Date_Time[0]. The weekday is written only for RevisionMajor &gt; 1 with RevisionMinor
        /// &gt; 4; otherwise the fourth byte is 0.
        /// </summary>
        internal override ERROR_CODES PrepareDevice(FirmwareProfile Func_Data, ProductInfo log_info, DraveFenHandle draveFen)
        {
            List<byte> MulticastData = new List<byte>(4);

            MulticastData.Add(Convert.ToByte(DateTime.Now.Second));
            MulticastData.Add(Convert.ToByte(DateTime.Now.Minute));
            MulticastData.Add(Convert.ToByte(DateTime.Now.Hour));
            if (RevisionMajor > 1)
            {
                if (RevisionMinor > 4)
                {
                    // DayOfWeek counts Sunday as 0, so Sunday is remapped to 7, giving Monday=1
                    // through Sunday=7.
                    int day = (int)DateTime.Now.DayOfWeek;
                    if (day == 0)
                    {
                        day = 7;
                    }
                    MulticastData.Add(Convert.ToByte(day));
                }
                else
                {
                    MulticastData.Add(0);
                }
            }
            else
            {
                MulticastData.Add(0);
            }

            ErrorCode = WriteBytesAt(draveFen.Channel, MulticastData, Func_Data.Date_Time[0]);
            // For RevisionMajor > 1 a zero is also written to TSIntControl[0]. The returned code
            // is that of the last write performed.
            if (RevisionMajor > 1)
            {
                ErrorCode = WriteByteAt(draveFen.Channel, 0, Func_Data.TSIntControl[0]);
            }

            return ErrorCode;
        }

        internal override void ReadSensor(FirmwareProfile Func_Data, ref ProductSensor logInfo)
        {
            // Each threshold is two bytes that are swapped into a word, decoded as two's
            // complement and divided by 80. Example: word 0x0640 (1600) gives 20.0, and 0xFE70
            // (-400) gives -5.0. Unlike ReadAlertSettings, the values are not converted to
            // SelectedScale.
            logInfo.UpperAlert = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.SwapToWord(GetByteRange(Func_Data.Alarm1Threshold[0], Func_Data.Alarm1Threshold[1], RawData)))) / 80.0;
            logInfo.LowerAlert = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.SwapToWord(GetByteRange(Func_Data.Alarm2Threshold[0], Func_Data.Alarm2Threshold[1], RawData)))) / 80.0;
        }

		internal override void SetDacControl(FirmwareProfile Func_Data, DACONTROL_FLAGS value)
        {
            ReadDayStats(Func_Data, value);
        }

        /// <summary>
        /// Builds DisplayTime from the clock bytes in DataBuffer, taking the date from Downloaded
        /// when SleepStart is set and from LoggerDate otherwise. Only the ClockMinute offset is
        /// bounds-checked, and the Date_Time and ClockHour indices are read assuming they also lie
        /// inside the buffer. Clock bytes outside valid ranges, such as an hour above 23, make the
        /// DateTime constructor throw ArgumentOutOfRangeException.
        /// </summary>
        internal override void OnConnected(FirmwareProfile Func_Data)
        {
            syncClock = true;
            if (DataBuffer.Count > Func_Data.ClockMinute[0])
            {
                byte L_Second = DataBuffer[Convert.ToInt32(Func_Data.Date_Time[0])];
                byte L_Minute = DataBuffer[Convert.ToInt32(Func_Data.ClockMinute[0])];
                byte L_Hour = DataBuffer[Convert.ToInt32(Func_Data.ClockHour[0])];

                if (SleepStart)
                {
                    this.DisplayTime = new DateTime(this.Downloaded.Year, this.Downloaded.Month, this.Downloaded.Day, (int)L_Hour, (int)L_Minute, (int)L_Second);
                }
                else
                {
                    this.DisplayTime = new DateTime(this.LoggerDate.Year, this.LoggerDate.Month, this.LoggerDate.Day, (int)L_Hour, (int)L_Minute, (int)L_Second);
                }
            }
            else
            {
                this.DisplayTime = this.LoggerDate;
            }
        }

        /// <summary>
        /// Rebuilds DataBuffer so that each list index equals a device address. Unread gaps are
        /// filled with zeros: zeros up to ConfigStart, then the config region, zeros up to
        /// Date_Time, then the channel region through ChannelEnd[0] + ChannelEnd[1].
        /// </summary>
        internal override bool BuildOutputBuffer(SerialDeviceBase device, FirmwareProfile Func_Data, bool ForceConfig = false)
        {
            DataBuffer.Clear();

            for (int i = 0; i < Func_Data.ConfigStart[0]; i++)
            {
                DataBuffer.Add(0); 
            }

            if (ForceConfig == false)
            {
                // The channel region is read first but appended last, after the config block and
                // the zero gap, so that its bytes land at their own addresses.
                List<byte> taggedOut = device.ReadMemory(Func_Data.Date_Time[0], (ushort)(Func_Data.ChannelEnd[0] + Func_Data.ChannelEnd[1] - Func_Data.Date_Time[0]), RegisterIndex.Register2, 17, 2);
                DataBuffer.AddRange(device.ReadMemory(Func_Data.ConfigStart[0], (ushort)(Func_Data.ConfigEnd[0] + Func_Data.ConfigEnd[1] - Func_Data.ConfigStart[0]), RegisterIndex.Register2, 17, 2));

                for (int i = Convert.ToInt32(Func_Data.ConfigEnd[0] + Func_Data.ConfigEnd[1]); i < Func_Data.Date_Time[0]; i++)
                {
                    DataBuffer.Add(0);
                }

                DataBuffer.AddRange(taggedOut);
            }
            else
            {
                //Fixed for the configstart section
                DataBuffer.AddRange(device.ReadMemory(Func_Data.ConfigStart[0], 16, RegisterIndex.Register2, 17, 2));

                // These counters assume the buffer already holds 32 bytes and that
                // ProductLayout[0] is 64, so the two-byte read below lands at index 126.
                for (int i = 32; i < Func_Data.ProductLayout[0]; i++)
                {
                    DataBuffer.Add(0);
                }

                //for mem.id etc
                for (int i = 64; i < 126; i++)
                {
                    DataBuffer.Add(0);
                }

                //for the config end start
                DataBuffer.AddRange(device.ReadMemory(126, 2, RegisterIndex.Register2, 17, 2));

                //fill rest to start of channel section
                for (int i = 128; i < Func_Data.Date_Time[0]; i++)
                {
                    DataBuffer.Add(0);
                }

                //for the config end
                DataBuffer.AddRange(device.ReadMemory(Func_Data.Date_Time[0], (ushort)(Func_Data.ChannelEnd[0] + Func_Data.ChannelEnd[1] - Func_Data.Date_Time[0]), RegisterIndex.Register2, 17, 2));
            }

            // A short result, for example when a ReadMemory call returns fewer bytes than
            // requested, shifts or truncates the image, so the method returns false if the buffer
            // does not reach the channel end.
            if (DataBuffer.Count < (Func_Data.ChannelEnd[0] + Func_Data.ChannelEnd[1]))
            {
                return false;
            }

			return true;
        }

        /// <summary>
        /// A CALIBRATION error replaces all SensorFlags with CALIBRATION_DAMAGED before ACTIVE and
        /// CAN_CLEAR_ALERT are added. AlarmFlags is overwritten with IN_ALARM when any of the three
        /// alert bits is set, and is left untouched when none is. Reserved alone yields IN_ALARM
        /// with no trigger flag.
        /// </summary>
        internal override void UpdateSensor(ref ProductSensor logInfo)
        {
            if (this.ErrorCode == ERROR_CODES.CALIBRATION)
            {
                logInfo.SensorFlags = SENSOR_FLAGS.CALIBRATION_DAMAGED;
            }

            logInfo.SensorFlags |= SENSOR_FLAGS.ACTIVE | SENSOR_FLAGS.CAN_CLEAR_ALERT;

            if (this.AlertStatus.HasFlag(DeviceFlags2.Queued) || this.AlertStatus.HasFlag(DeviceFlags2.Mapped) ||
                this.AlertStatus.HasFlag(DeviceFlags2.Reserved))
            {
                logInfo.AlarmFlags = ALARM_FLAGS.IN_ALARM;
            }

            if (this.AlertStatus.HasFlag(DeviceFlags2.Mapped))
            {
                logInfo.AlarmFlags |= ALARM_FLAGS.ALARM1_TRIG;
            }

            if (this.AlertStatus.HasFlag(DeviceFlags2.Queued))
            {
                logInfo.AlarmFlags |= ALARM_FLAGS.ALARM2_TRIG | ALARM_FLAGS.ALARM2_HIGH;
            }

            return;
        }

		internal override START_METHOD GetStartMethod()
		{
            return (START_METHOD.BUTTON | START_METHOD.DATE_TIME);
        }

        /// <summary>
        /// Formats below 2 allow configuration only for TRID307FW. Later formats require the First
        /// bit in the byte at VersionToggle[0].
        /// </summary>
        protected override bool CanConfigure(FirmwareProfile Func_Data)
        {
            if (this.FormatVersion < 2)
            {
                if (this.DeviceID == DEVICE_TYPE.TRID307FW)
                {
                    return true;
                }

                return false;
            }
            else
            {
                AliasFlags data = (AliasFlags)RawData[Convert.ToInt32(Func_Data.VersionToggle[0])];
                if (data.HasFlag(AliasFlags.First))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Concatenates the alarm regions covered by the CRC at AlarmCRC. The first two blocks end
        /// before their End address, and the third runs from Alarm1Control up to AlarmCRC. The tail
        /// depends on FormatVersion: format 5 adds CustomChar1 through DayAlarmMinute, formats 3
        /// and above 5 add MinMaxControl through DayAlarmMinute, and formats 0, 1, 2 and 4 add
        /// nothing.
        /// </summary>
        internal override List<byte> ReadResponse(FirmwareProfile Func_Data, bool PushZeros = false)
        {
            List<byte> buffer = new List<byte>();

            uint start = Func_Data.AlarmBlockStart[0];
            uint len = Func_Data.AlarmBlockEnd[0] - Func_Data.AlarmBlockStart[0];

            List<byte> RamToUse = PushZeros == false ? RawData : PendingData;
            buffer.AddRange(GetByteRange(start, len, RamToUse));

            buffer.AddRange(GetByteRange(Func_Data.AlarmBlock2Start[0], Func_Data.AlarmBlock2End[0] - Func_Data.AlarmBlock2Start[0], RamToUse));
            buffer.AddRange(GetByteRange(Func_Data.Alarm1Control[0], Func_Data.AlarmCRC[0] - Func_Data.Alarm1Control[0], RamToUse));

            if (this.FormatVersion == 5)
            {
                buffer.AddRange(GetByteRange(Func_Data.CustomChar1[0], Func_Data.DayAlarmMinute[0] - Func_Data.CustomChar1[0] + Func_Data.DayAlarmMinute[1], RamToUse));
            }
            else if (this.FormatVersion == 3 || this.FormatVersion > 5)
            {
                buffer.AddRange(GetByteRange(Func_Data.MinMaxControl[0], Func_Data.DayAlarmMinute[0] - Func_Data.MinMaxControl[0] + Func_Data.DayAlarmMinute[1], RamToUse));
            }

            return buffer;
        }

        /// <summary>
        /// Sets RevisionMajor to 2 as a side effect before filling defaults. Sensors is cleared, so
        /// exactly one temperature sensor is reported even though MaxNumberSensors is 3. The
        /// ProductInfo thresholds of 60 and -20 repeat the sensor's alert values.
        /// </summary>
        protected override void LoadProductInfo(ref ProductInfo log_info)
        {
            RevisionMajor = 2;

            ProductSensor sensor = new ProductSensor();
            sensor.DeviceType = SENSOR_TYPE.TEMPERATURE;
            sensor.Identifier = 0;
            sensor.NumDecimalPoints = 2;
            sensor.MaxConsecAlertDelay = 255;
            sensor.MaxNonConsecAlertDelay = 255;
            sensor.MeasurementUnits = SENSOR_SCALE.CELSIUS;
            sensor.UpperRated = (int)UpperTempLimit;
            sensor.LowerRated = (int)LowerTempLimit;
            sensor.UpperLimit = (int)UpperTempLimit;
            sensor.LowerLimit = (int)LowerTempLimit;
            sensor.SensorFlags = SENSOR_FLAGS.ACTIVE | SENSOR_FLAGS.CAN_ALERT | SENSOR_FLAGS.CAN_CLEAR_ALERT;
            sensor.UpperAlert = 60;
            sensor.LowerAlert = -20;

            log_info.Sensors.Clear();
            log_info.Sensors.Add(sensor);

            log_info.DeviceType = DeviceID;
            log_info.DeviceModel = DeviceModel;
            log_info.ProductID = ProductName;
            log_info.MaxChannelInfo = ChannelInfoBytes;
            log_info.MaxUserInfo = UserInfoBytes;
            log_info.MaxPassword = PasswordBytes;
            log_info.MaxDurationLimit = 255;
            log_info.MaxStartDelay = 16777214;
            log_info.MinLogInterval = MinLogInterval;
            log_info.MaxLogInterval = MaxLogInterval;
            log_info.MaxRecordDelay = MaxRecordDelay;
            // This reserves LogBufferSize*2/256 + 2 entries. Example: a buffer of 8192 gives 64 +
            // 2 = 66, so MaxReadings is 8126.
            log_info.MaxReadings = LogBufferSize - (Convert.ToUInt32(LogBufferSize * 2 / 256) + 2);
            log_info.AlertControl[0] = ALERT_CONTROL.UPPER_ALARM;
            log_info.AlertThreshold[0] = 60;
            log_info.AlertThreshold[1] = -20;
            log_info.NumReadingsConfig = 7500;
            log_info.MaxNumberSensors = 3;
            log_info.Battery = 1000;
            log_info.BatteryVoltage = 300;
            log_info.DaysRemainLife = -1;
            log_info.Version = ResourceStrings.GetString(9179);
            log_info.LogInterval = 300000;
            log_info.StartMethod = START_METHOD.BUTTON;
            log_info.StartMethodSupported = START_METHOD.BUTTON | START_METHOD.DATE_TIME;
            log_info.DeviceFlags = DEVICE_FLAGS.LOGGING_CONTINUOUS | DEVICE_FLAGS.CAN_PASSWORD_DOWNLOAD;
            log_info.ExtraFlags = EXTRA_FLAGS.CAN_BUTTON_STOP | EXTRA_FLAGS.CAN_QUICKSTART;
            log_info.ExtraFlags |= EXTRA_FLAGS.SUPPORTS_MINMAX_RESET;

            ApplyProductInfo(ref log_info);
        }

        internal override void ApplyFirmwareLimits()
        {
            MaxTransmit = 15;
            MaxReceive = 17;
        }

        /// <summary>
        /// Mirrors the non-forced read in BuildOutputBuffer by writing the config region and the
        /// channel region back at their own addresses. Bytes between ConfigEnd and Date_Time are
        /// not written, so LoggerMemory must be address-aligned the same way DataBuffer is.
        /// </summary>
        internal override void WriteRegisters(SerialDeviceBase device, FirmwareProfile Func_Data, List<byte> LoggerMemory)
        {
            List<byte> buffer = new List<byte>();

            buffer.AddRange(GetByteRange(Func_Data.ConfigStart[0], Func_Data.ConfigEnd[0] + Func_Data.ConfigEnd[1] - Func_Data.ConfigStart[0], LoggerMemory));
            WriteBytesAt(device, buffer, Func_Data.ConfigStart[0]);

            buffer.Clear();
            buffer.AddRange(GetByteRange(Func_Data.Date_Time[0], Func_Data.ChannelEnd[0] + Func_Data.ChannelEnd[1] - Func_Data.Date_Time[0], LoggerMemory));
            WriteBytesAt(device, buffer, Func_Data.Date_Time[0]);
        }

        protected override void OnConfigure(FirmwareProfile Func_Data, ProductInfo log_info, DraveFenHandle draveFen)
        {
            WriteMemory(Func_Data.Alarm1Control[0], (byte)log_info.AlertControl[0]);
            WriteMemory(Func_Data.Alarm2Control[0], (byte)log_info.AlertControl[1]);

            // AlertDelay values above 255 throw OverflowException from the checked byte cast;
            // any exception here falls back to 255 for both delays.
            try
            {
                WriteMemory(Func_Data.Alarm1Delay[0], checked((byte)log_info.AlertDelay[0]));
                WriteMemory(Func_Data.Alarm2Delay[0], checked((byte)log_info.AlertDelay[1]));
            }
            catch
            {
                WriteMemory(Func_Data.Alarm1Delay[0], 255);
                WriteMemory(Func_Data.Alarm2Delay[0], 255);
            }

			// The threshold is converted from the sensor's units to Celsius at 3 decimals,
			// multiplied by 80 and truncated to short. Example: 25.5 °C gives 2040 and -20 °C
			// gives -1600. ReadAlertSettings reverses this with SwapToWord, two's-complement
			// decoding and division by 80.
			ushort u_hex = ByteConverter.ByteSwap((short)(SensorMath.ConvertTemperature(log_info.AlertThreshold[0], log_info.Sensors[0].MeasurementUnits, SENSOR_SCALE.CELSIUS, 3) * 80));
            ushort l_hex = ByteConverter.ByteSwap((short)(SensorMath.ConvertTemperature(log_info.AlertThreshold[1], log_info.Sensors[0].MeasurementUnits, SENSOR_SCALE.CELSIUS, 3) * 80));

            WriteData(Func_Data.Alarm1Threshold[0], u_hex, false);
            WriteData(Func_Data.Alarm2Threshold[0], l_hex, false);

            // The calibration step runs after the alarm writes, so it sees the staged alarm
            // values.
            ApplyCalibration(Func_Data, log_info, false);
        }

        /// <summary>
        /// The (byte) cast keeps only the low 8 bits of ConfigEnd[0]. The outcome is judged solely
        /// by the device's LastCommError after the exchange, and any non-zero value maps to
        /// COMMS_ERROR.
        /// </summary>
        internal override ERROR_CODES ReadDeviceStatus(SerialDeviceBase device, FirmwareProfile Func_Data)
        {
            DeviceConnection command = CommandBuilder.BuildSetSignal((byte)Func_Data.ConfigEnd[0], 128, true);
            device.ExchangeFrame(command, 14, 2, 201);
            command.Dispose();

            if (device.LastCommError != 0)
            {
                return ERROR_CODES.COMMS_ERROR;
            }

            return ERROR_CODES.SUCCESS;
        }

        /// <summary>
        /// Inverse of OnConfigure: it reads control and delay bytes directly and decodes thresholds
        /// as Celsius (word / 80, so 2040 becomes 25.5). It converts them to SelectedScale only
        /// when that scale is not Celsius.
        /// </summary>
        protected void ReadAlertSettings(FirmwareProfile Func_Data, ref ProductInfo log_info)
        {
            log_info.AlertControl[0] = (ALERT_CONTROL)RawData[Convert.ToInt32(Func_Data.Alarm1Control[0])];
            log_info.AlertControl[1] = (ALERT_CONTROL)RawData[Convert.ToInt32(Func_Data.Alarm2Control[0])];

            log_info.AlertDelay[0] = RawData[Convert.ToInt32(Func_Data.Alarm1Delay[0])];
            log_info.AlertDelay[1] = RawData[Convert.ToInt32(Func_Data.Alarm2Delay[0])];

            log_info.AlertThreshold[0] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.SwapToWord(GetByteRange(Func_Data.Alarm1Threshold[0], Func_Data.Alarm1Threshold[1], RawData)))) / 80.0;
            log_info.AlertThreshold[1] = SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.SwapToWord(GetByteRange(Func_Data.Alarm2Threshold[0], Func_Data.Alarm2Threshold[1], RawData)))) / 80.0;

            if (SelectedScale != SENSOR_SCALE.CELSIUS)
            {
                log_info.AlertThreshold[0] = SensorMath.ConvertTemperature(log_info.AlertThreshold[0], SENSOR_SCALE.CELSIUS, SelectedScale, 3);
                log_info.AlertThreshold[1] = SensorMath.ConvertTemperature(log_info.AlertThreshold[1], SENSOR_SCALE.CELSIUS, SelectedScale, 3);
            }
        }

        /// <summary>
        /// The order of steps matters. The DeviceID switch assigns ExtraFlags, discarding earlier
        /// bits, and later steps only add or remove bits. Unlisted device types keep the incoming
        /// flags. The return value is the calibration check result, not an outcome of the later
        /// reads.
        /// </summary>
        protected override ERROR_CODES ParseResponse(FirmwareProfile Func_Data, ref ProductInfo log_info, List<byte> LoggerMemory)
        {
            switch(this.DeviceID)
            {
                case DEVICE_TYPE.TRED307F:
                    log_info.ExtraFlags = EXTRA_FLAGS.FIXED_CELL;
                    break;

                case DEVICE_TYPE.TRED307R:
                    log_info.ExtraFlags = EXTRA_FLAGS.REPLACEABLE_CELL;
                    break;

                case DEVICE_TYPE.TRID307F:
                    log_info.ExtraFlags = EXTRA_FLAGS.FIXED_CELL;
                    break;

                case DEVICE_TYPE.TRID307R:
                    log_info.ExtraFlags = EXTRA_FLAGS.REPLACEABLE_CELL;
                    break;

                case DEVICE_TYPE.TRID307FW:
                    log_info.ExtraFlags = EXTRA_FLAGS.FIXED_CELL | EXTRA_FLAGS.TRID_FW;
                    if (FileVersion == FILE_VERSION.FULL || this.FileVersion > FILE_VERSION.VER_3)
                    {
                        log_info.ExtraFlags |= EXTRA_FLAGS.TRID_FW_SLEEP_START;
                    }

                    if (FormatVersion == 0)
                    {
                        log_info.ExtraFlags |= EXTRA_FLAGS.TRID_CAN_FORMAT_UPGRADE_2;
                    }
                    break;

                case DEVICE_TYPE.PTED307F:
                    log_info.ExtraFlags = EXTRA_FLAGS.FIXED_CELL;
                    break;

                case DEVICE_TYPE.PTID307F:
                    log_info.ExtraFlags = EXTRA_FLAGS.FIXED_CELL;
                    break;

                case DEVICE_TYPE.TRED3016R:
                    log_info.ExtraFlags = EXTRA_FLAGS.REPLACEABLE_CELL;
                    break;
            }

            // With Write or Share set, Execute selects fixed placeholder battery values plus
            // BATTERY_WARNING, and without Execute SetBatteryInfo fills them. Otherwise the
            // voltage is derived from the header. Example: header byte 14 of 100 gives 0x6600 /
            // 100 = 261 by integer division. A zero byte leaves BatteryVoltage unchanged.
            if (this.UStatus.HasFlag(AccessFlags.Write) || this.UStatus.HasFlag(AccessFlags.Share))
            {
                if (this.UStatus.HasFlag(AccessFlags.Execute))
                {
                    log_info.Battery = 1000;
                    log_info.BatteryVoltage = 999;
                    log_info.DaysRemainLife = -1;
                    
                    log_info.ExtraFlags |= EXTRA_FLAGS.BATTERY_WARNING;
                }
                else
                {
                    SetBatteryInfo(ref log_info);
                }
            }
            else
            {
                log_info.Battery = 1000;
                log_info.DaysRemainLife = -1;

                if(this.RevisionMajor == 0)
				{
					log_info.BatteryVoltage = CalculateBatteryCapacity(Func_Data);
				}
				else if(this.HeaderBytes[14] != 0)
                {
                    log_info.BatteryVoltage = Convert.ToUInt16(0x6600 / this.HeaderBytes[14]);
                }
            }

			// A missing Read flag overrides any battery value set above with 0.
			if (!this.UStatus.HasFlag(AccessFlags.Read))
            {
                log_info.Battery = 0;
            }

            // Compares the clock in LoggerMemory with LoggerDate as seconds of the day.
            // Differences under 60 seconds leave both DisplayClockOffset values unchanged.
            // Example: 10:00:00 against 10:05:00 gives +300. Differences above 42300 are treated
            // as crossing midnight, with the offset set to SecondsPerDay minus the absolute
            // difference and negated when the device clock is ahead.
            int startofday = (int)(LoggerDate.Hour * 3600) + (LoggerDate.Minute * 60) + LoggerDate.Second;
            int endofday = startofday;
            if(LoggerMemory.Count > Func_Data.ClockMinute[0])
            { 
                endofday = Convert.ToInt32(LoggerMemory[Convert.ToInt32(Func_Data.ClockHour[0])]) * 3600 + Convert.ToInt32(LoggerMemory[Convert.ToInt32(Func_Data.ClockMinute[0])]) * 60 + Convert.ToInt32(LoggerMemory[Convert.ToInt32(Func_Data.Date_Time[0])]); 
                if(Math.Abs(endofday - startofday) >= 60) // don't adjust for less than 1 min diff
                {
                    if (Math.Abs(endofday - startofday) > 42300)
                    {
                        log_info.DisplayClockOffset = DeviceConstants.SecondsPerDay - Math.Abs(endofday - startofday);
                        if ((endofday - startofday) > 0)
                        {
                            log_info.DisplayClockOffset *= -1;
                        }
                    }
                    else
                    {
                        log_info.DisplayClockOffset = endofday - startofday;
                    }

                    this.DisplayClockOffset = log_info.DisplayClockOffset;
                }
            }

            log_info.ExtraFlags |= EXTRA_FLAGS.CAN_BUTTON_STOP;
			// Cached here so that Disconnect can edit and write back the same byte.
			MinMaxControl = (LineState)RawData[Convert.ToInt32(Func_Data.MinMaxControl[0])];

            if (RevisionMajor > 1)
            {
                log_info.ExtraFlags |= EXTRA_FLAGS.CAN_QUICKSTART;
                log_info.LCDCustomChars[0] = RawData[Convert.ToInt32(Func_Data.CustomChar1[0])];
                log_info.LCDCustomChars[1] = RawData[Convert.ToInt32(Func_Data.CustomChar2[0])];
                log_info.DayAlarmControl = RawData[Convert.ToInt32(Func_Data.DayAlarmIndications[0])];
                log_info.DayAlarmHour = RawData[Convert.ToInt32(Func_Data.DayAlarmHour[0])];
                log_info.DayAlarmMinute = RawData[Convert.ToInt32(Func_Data.DayAlarmMinute[0])];

                if (RevisionMajor > 1)
                {
                    // HAS_EXTRA_FEATURES is set only when RevisionMinor > 4 and FormatVersion > 4,
                    // matching the condition under which Disconnect writes the LCD and day-alarm
                    // fields.
                    if (RevisionMinor > 4 && this.FormatVersion > 4)
                    {
                        log_info.ExtraFlags |= EXTRA_FLAGS.HAS_EXTRA_FEATURES;
                    }
                    else
                    {
                        log_info.ExtraFlags &= ~EXTRA_FLAGS.HAS_EXTRA_FEATURES;
                    }

                    if (RevisionMinor > 5)
                    {
	                    if(this.FormatVersion < 3 || this.FormatVersion == 5) 
                        {
                            log_info.ExtraFlags |= EXTRA_FLAGS.CAN_FORMAT_UPGRADE;
                        }
                        else
                        {
                            log_info.ExtraFlags |= EXTRA_FLAGS.SUPPORTS_MINMAX_RESET;
                            if (!MinMaxControl.HasFlag(LineState.Listening))
                            {
                                log_info.DeviceFlags |= DEVICE_FLAGS.CAN_RESET_MINMAX;
                            }
                        }
                    }
                }
            }

			// Calibration is validated before the alert settings, sensor table and sensor
			// configuration are read. Its result is kept and returned at the end.
			ERROR_CODES BadCal = ValidateCalibration(Func_Data);

            ReadAlertSettings(Func_Data, ref log_info);
            ReadSensorTable(Func_Data);
            ConfigureSensor(Func_Data, ref log_info, 0);

            if (log_info.DAControl.HasFlag(DACONTROL_FLAGS.MASTER_ALARM_CLEAR))
            {
                log_info.Sensors[0].SensorFlags |= SENSOR_FLAGS.ALERT_CLEAR;
            }

            return BadCal;
        }

        protected override ERROR_CODES OpenDevice(FirmwareProfile Func_Data, ref ProductInfo log_info)
        {
            ERROR_CODES error = ERROR_CODES.SUCCESS;

            log_info.ProductID = ProductName;

            return error;
        }

        /// <summary>
        /// Returns at once if already at the requested version. Moving from format 0 or 1 to 2 or
        /// higher clears the password requirement, zeroes the 6-byte password, stores the new
        /// version and recomputes the alarm CRC over PendingData. An AlarmCRC address of 0 means no
        /// CRC is written.
        /// </summary>
        internal override ERROR_CODES SetChannelMode(byte version, FirmwareProfile Func_Data, ProductInfo log_info)
        {
            ErrorCode = ERROR_CODES.SUCCESS;

            if (this.FormatVersion == version)
            {
                return ErrorCode;
            }

            if (this.FormatVersion < 2 && version > 1)
            {
                DATA_FLAGS data = (DATA_FLAGS)RawData[Convert.ToInt32(Func_Data.SGControl[0])];
                data &= ~DATA_FLAGS.PASSWORD_REQUIRED;

                WriteData(Func_Data.SGControl[0], Convert.ToUInt16((byte)data), false);
                byte[] newPassword = new byte[6];

                WriteData(Func_Data.Password[0], newPassword);

                WriteMemory(Func_Data.PasswordInfoControl[0], version);

                // FormatVersion must change before ReadResponse is called, because the CRC range
                // depends on it.
                this.FormatVersion = version;

                log_info.ExtraFlags &= ~EXTRA_FLAGS.TRID_CAN_FORMAT_UPGRADE_2;
                log_info.DeviceFlags |= DEVICE_FLAGS.CAN_PASSWORD_DOWNLOAD;

                byte[] crc = ByteConverter.GenerateReverseCRCArray(ReadResponse(Func_Data, true).ToArray());

                if (Func_Data.AlarmCRC[0] != 0)
                {
                    // The CRC array is packed high byte first. Example: {0x12, 0x34} is written as
                    // 0x1234.
                    WriteData(Func_Data.AlarmCRC[0], Convert.ToUInt16((crc[0] << 8) + crc[1]), false);
                }
            }

            // For a request of 3 from format 0 or 1, the block above has already set FormatVersion
            // to 3, so this block does not run. It requires RevisionMajor > 1 and RevisionMinor >
            // 5.
            if ((this.FormatVersion < 3 && version == 3) || (this.FormatVersion == 5 && version == 3))
            {
                if (RevisionMajor > 1)
                {
                    if (RevisionMinor > 5)
                    {
                        if (this.FormatVersion == 5)
                        {
                            // Format 5 moves to 6 rather than 3. ReadResponse covers the same tail
                            // for 3 and above 5, so the CRC range matches either way.
                            version = 6;
                        }

                        WriteMemory(Func_Data.PasswordInfoControl[0], version);
                        this.FormatVersion = version;

                        log_info.ExtraFlags &= ~EXTRA_FLAGS.CAN_FORMAT_UPGRADE;
                        log_info.ExtraFlags |= EXTRA_FLAGS.SUPPORTS_MINMAX_RESET;

                        byte[] crc = ByteConverter.GenerateReverseCRCArray(ReadResponse(Func_Data, true).ToArray());

                        if (Func_Data.AlarmCRC[0] != 0)
                        {
                            WriteData(Func_Data.AlarmCRC[0], Convert.ToUInt16((crc[0] << 8) + crc[1]), false);
                        }
                    }
                }
            }

            return this.ErrorCode;
        }

        internal override bool IsValidSensorId(byte value)
        {
            return true;
        }

        internal override bool IsValidChannel(byte value)
        {
            return false;
        }

        /// <summary>
        /// Accepts registers 0-3, 5 and 6, and rejects 4 and anything above 6.
        /// </summary>
        internal override bool IsValidRegister(byte value)
        {
            return value <= 6 && value != 4;
        }

        internal override bool IsValidCommand(byte value)
        {
            return true;
        }
    }
}
