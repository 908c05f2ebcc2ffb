using System;
using System.Collections.Generic;
using System.Linq;
using DraveFen.SDK.DraveFenIO;
using System.Text;

namespace Devices
{
    /// <summary>
    /// Base class that provides the common functionality and leaves the hardware
    /// specific stuff to the child classes that inherit from this class.
    /// </summary>
    internal abstract partial class CalibrationReaderBase : DeviceBase
    {
        /// <summary>
        /// Initialise all the member variables to 0 or empty/null and clear the buffers.
        /// </summary>
        protected sealed override void PreInitialize()
        {
            // initialize members
            ErrorCode = ERROR_CODES.SUCCESS;
            ErrorDetails = "";
            IgnoreUserExit = false;
            IsFeedback = false;
            Feedback = new DraveFen.SDK.DraveFenIO.FeedBack();
            FirmwareVersion = 0;
            RevisionMajor = 0;
            RevisionMinor = 0;
            MaxTransmit = 0;
            MaxReceive = 0;
            DeviceID = DEVICE_TYPE.UNDEFINED;
            ProductName = "";
            MemorySource = ConnectionMode.Auto;
            MemorySize = 0;
            LTATimeoutActive = 0;
            LTATimeoutStatic = 0;
            DisplayClockOffset = 0;
            GetDataForceDownload = false;
            LogSize = 0;
            LogBufferSize = 0;
            SleepStart = false;
            PasswordLength = 0;
            UserInfoLength = 0;
            BattCapLossCalculated = false;
            FormatVersion = 0;
            StoppedLogging = false;
            // TimeSpan.MinValue marks a sleep interval that has not been read yet.
            SleepInterval = TimeSpan.MinValue;
            FileVersion = 0;
            Downloaded = DateTime.MinValue;
            DownloadClockOffset = 0;

            LTStatus = StatusFlags.None;
            AlertControl = Devices.ControlFlags.None;
            AlertStatus = DeviceFlags2.None;
            UStatus = AccessFlags.None;
            LControl = LCONTROL.NONE;
            DataFlags = DATA_FLAGS.NONE;

            MinLogInterval = 0;
            MaxLogInterval = 0;
            MaxRecordDelay = 0;

            PasswordBytes = 0;
            UserInfoBytes = 0;
            ChannelInfoBytes = 0;
            // The product start time comes from a resource string, so it must parse as a date or
            // initialisation throws.
            ProductTimeStart = DateTime.Parse(ResourceStrings.GetString(7686));
            PCCurrentDate = DateTime.MinValue;
            LoggerDate = DateTime.MinValue;

            ReCalibrated = false;
            CalInstallKey = 0;
            DisplayTime = DateTime.MinValue;
            FromFile = false;
            syncClock = false;
            MaxBuffer = 0;
            ChipType = FlowControl.None;
            RegRetrievalTime = DateTime.MinValue;
            DeviceModel = DEVICE_TYPE.UNDEFINED;

            BlockByteSize = 256;
            ProductID = 0;
            SelectedScale = SENSOR_SCALE.CELSIUS;
            FixCalibration = false;

            daySummary = null;
            DaySummary = null;
            Idsdaystat = null;

            DataBuffer = new List<byte>();
            RawData = new List<byte>();
            PendingData = new List<byte>();
            ExtendedRawData = new List<byte>();
            CalibrationSets = new List<CalibrationBase>();

            PrimaryMemory = new SDKMemory();
            SecondaryMemory = new SDKMemory();

            WritePointer = 0;
            ReadingsTotal = 0;
            EndIndex = 0;
            ReadingsWritten = 0;
            StartPointer = 0;
            ControlFlags = FrameFlags.None;
            timeOffsetSeconds = 0;
            ReadRepeat = false;
            TICProfile = 0;
            // Data is marked ready from the start, unlike the other status flags.
            dataReady = true;
            CalibrationFixDisabled = false;
            CalibrationPending = false;
            ModemStatus = ModemState.Off;

            // Two bytes hold the repaired calibration pair written by TryReadCalibration.
            CalibrationBytes = new byte[2];
        }

        /// <summary>
        /// Converts the 32bit seconds to a timespan if the firmware supports it.
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        protected TimeSpan ConvertToTimeSpan(uint v)
        {
            // Durations are only kept for firmware 5, or firmware 2 with a major revision above 1.
            // All other devices get a zero span. The && binds before ||, so the revision test
            // applies only to firmware 2.
            if (FirmwareVersion == 5 || FirmwareVersion == 2 && RevisionMajor > 1)
                return new TimeSpan(0, 0, Convert.ToInt32(v));
            else
                return new TimeSpan(0);
        }

        /// <summary>
        /// Default calculation from header bytes 13 and 14.
        /// Child classes may override this.
        /// </summary>
        /// <param name="mission">The firmware profile of the device.</param>
        /// <returns></returns>
        protected virtual ushort CalculateBatteryCapacity(FirmwareProfile mission)
        {
            double tempratio = Convert.ToDouble(HeaderBytes[13]) / 255.0;
            double sensledratio = Convert.ToDouble(HeaderBytes[14]) / 255.0;

            // The ratio of the complements of both header bytes scales a base of 260. If byte 14
            // is 255, the divisor would be zero, so no capacity is reported.
            if (HeaderBytes[14] == 255)
                return 0;

            return Convert.ToUInt16(Math.Min(ushort.MaxValue, 260.0 * (1.0 - tempratio) / (1.0 - sensledratio)));
        }


        /// <summary>
        /// This logs the number of seconds recorded since we set the sleep timer
        /// </summary>
        /// <param name="btd">The structure that holds the downloads parameters and results</param>
        protected void AdjustClockOffset(ProductInfo btd)
        {
            // if the sleep start value has been set, then we need to calculate the offset
            if (SleepStart)
            {
                // this is the time we programmed the device
                DateTime dtLogger = LoggerDate;

                // now we need to take the offset into account
                int offset = DataFlags.HasFlag(DATA_FLAGS.TIMEZONE_SET) ? btd.TimeZone : 0;
                // When daylight saving is flagged, 60 minutes is taken off the timezone offset.
                offset = offset - (DataFlags.HasFlag(DATA_FLAGS.TIMEZONE_DAYLIGHT) ? 60 : 0);
                dtLogger += new TimeSpan(0, offset, 0);

                // this is the time the device was downloaded
                DateTime dtLogdump = btd.Downloaded;

                // work out the difference in seconds
                if ((dtLogdump - dtLogger).TotalMinutes > 4)
                {
                    // A download later than the logger date by more than 4 minutes sets the
                    // offset, for example 10 minutes later gives 600 seconds. Within 4 minutes it
                    // resets to 0, and an earlier logger date leaves it unchanged.
                    if (dtLogger < dtLogdump)
                        timeOffsetSeconds = Convert.ToInt32((dtLogdump - dtLogger).TotalSeconds);
                }
                else
                    timeOffsetSeconds = 0;
            }
        }


        /// <summary>
        /// This function calculates the spaces remaining in the buffer.
        /// This is the default (most common) version.
        /// </summary>
        /// <param name="mission">The firmware profile of the device.</param>
        /// <returns></returns>
        private uint GetAvailableBufferSize(FirmwareProfile mission)
        {
            // firmware version 11 is a special case
            if (FirmwareVersion == 11)
            {
                return MaxBuffer;
            }

            // firmware versions 9 and 10 are special cases
            if (FirmwareVersion > 8 && FirmwareVersion < 12)
            {
                // Only versions 9 and 10 reach this check, because version 11 has already
                // returned, so they report no free space at all.
                return 0;
            }


            // Only the first byte at each bank's log pointer address is read, and it is used as
            // the number of blocks used in that bank.
            PrimaryMemory.BlockCount = Convert.ToUInt16(RawData[Convert.ToInt32(mission.MainLogPointerAddressBank0[0])]);
            SecondaryMemory.BlockCount = Convert.ToUInt16(RawData[Convert.ToInt32(mission.MainLogPointerAddressBank1[0])]);

            // sanity check the block count
            if (PrimaryMemory.BlockCount > 15)
                PrimaryMemory.BlockCount = 0;
            // Block counts above 15 are treated as unreadable and count as no used blocks, so a
            // bad pointer byte cannot shrink the reported free space.
            if (SecondaryMemory.BlockCount > 15)
                SecondaryMemory.BlockCount = 0;

            // Each block count is converted from 256-byte blocks into whole log records before
            // being taken off MaxBuffer, so with LogSize 8 and counts of 3 and 2 the result is
            // MaxBuffer - 96 - 64. LogSize must be non-zero here, and the unsigned subtraction
            // wraps if the blocks exceed MaxBuffer.
            return (MaxBuffer - (PrimaryMemory.BlockCount * 256u / LogSize)) - (SecondaryMemory.BlockCount * 256u / LogSize);
        }

        /// <summary>
        /// Returns the device data. The base version returns an empty list.
        /// </summary>
        /// <param name="mission">The firmware profile of the device.</param>
        /// <returns>The device data.</returns>
        internal virtual List<byte> GetDeviceData(FirmwareProfile mission)
        {
            return new List<byte>();
        }


        /// <summary>
        /// This function will attempt to identify a broken calibration
        /// and fix the problem when the device is downloaded.
        /// </summary>
        /// <param name="mission">The firmware profile of the device.</param>
        /// <param name="offset">The index of the calibration set to validate.</param>
        /// <returns>Returns true if the fix has been detected as needed.</returns>
        protected virtual bool TryReadCalibration(FirmwareProfile mission, int offset)
        {
            // calculate L
            ushort L = Convert.ToUInt16(ByteConverter.RadixConvertFloatUp(GetByteRange(mission.L[0], mission.L[1], RawData)));
            
            // multiply by measurement size
            byte flags = RawData[Convert.ToInt32(mission.MeasurementSize[0])];
            byte convert = ByteConverter.getMeasurementSize(flags)[1];

            // memory offsets for last calibration details
            byte max_channel_bits = 0;

            bool found = false;

            bool bCalibrationFormatV3 = false;

            // Only measurement sizes 9 and 10 can be checked, and only L values from 2048 to 3328.
            if ((convert < 9 || convert > 10))
                return false;

            // sanity check
            if (L < 2048 || L > 3328)
                return false;

            if (FirmwareVersion < 6)
            {
                List<byte> prefix = BuildStartCommand(mission, false);

                // The slot index is 160 less the measurement-size address, plus 3 on firmware 5 or
                // plus 2 otherwise.
                int ptr = 160 - (int)mission.MeasurementSize[0] + ((FirmwareVersion == 5) ? 3 : 2);
                int ptr2 = ptr + 1;

                bCalibrationFormatV3 = false;

                // The repair search only runs when the candidate slot already holds 0xA0 or 0x00.
                if (prefix[ptr] == 0xA0 || prefix[ptr] == 0x00)
                    bCalibrationFormatV3 = true;

                // On firmware 5 the candidate byte and the pad byte swap places in the start
                // command.
                if (FirmwareVersion == 5)
                {
                    ptr2--;
                    ptr++;
                }

                prefix[ptr2] = GetPadByte(mission);

                byte[] BuffFECal = new byte[2];
                BuffFECal[0] = RawData[Convert.ToInt32(mission.LastCalibrationADCSystemAddress[0])];
                BuffFECal[1] = RawData[Convert.ToInt32(mission.LastCalibrationADCSystemAddress[0] + 1)];

                var lastAdcBytes = BuffFECal;

                // Stored bytes of all 0xFF or all 0x00 are taken as unwritten, so the repair
                // search is skipped.
                if (lastAdcBytes[0] == 0xff && lastAdcBytes[1] == 0xff)
                    bCalibrationFormatV3 = false;

                if (lastAdcBytes[0] == 0x00 && lastAdcBytes[1] == 0x00)
                    bCalibrationFormatV3 = false;

                if (bCalibrationFormatV3)
                {
                    // Every value from 1 to 255 is tried in the candidate byte until its radix-256
                    // encoding matches the two stored ADC bytes.
                    for (int i = 0; i < 255; i++)
                    {
                        max_channel_bits++;

                        if (found == false)
                        {
                            prefix[ptr] = max_channel_bits;
                            List<byte> list = new List<byte>(prefix);

                            byte[] buff = ByteConverter.EncodeRadix256(list.ToArray());

                            var encodedBytes = buff;

                            if (lastAdcBytes[0] == encodedBytes[0] && lastAdcBytes[1] == encodedBytes[1])
                            {
                                // The matching byte is written back to RawData at the same
                                // position it had in the start command. The start command is
                                // shifted from RawData by the measurement-size address less 2, or
                                // less 3 on firmware 5.
                                RawData[Convert.ToInt32(mission.MeasurementSize[0] + ptr) - ((FirmwareVersion == 5) ? 3 : 2)] = max_channel_bits;

                                RawData[Convert.ToInt32(mission.MeasurementSize[0] + ptr2) - ((FirmwareVersion == 5) ? 3 : 2)] = GetPadByte(mission);

                                // When the fix is disabled, the record is still repaired in
                                // RawData and reloaded, but no bytes are queued for writing back
                                // to the device.
                                if (!CalibrationFixDisabled)
                                {
                                    // Firmware 5 stores the two calibration bytes in the reverse
                                    // order, so the found value and the pad byte swap slots.
                                    CalibrationBytes[FirmwareVersion == 5 ? 1 : 0] = max_channel_bits;
                                    CalibrationBytes[FirmwareVersion == 5 ? 0 : 1] = GetPadByte(mission);

                                    FixCalibration = true;
                                }

                                found = true;

                                LoadCalibrationTable(mission, 0);

                                // Setting i past 255 ends the search after the first match; found
                                // also stops any further encoding attempts.
                                i = 260; // get out of the for loop
                            }
                        }
                    }
                }
            }

            // validate the calibration integrity
            for (int i = 0; i < CalibrationSets[offset].CalibrationItems.Count; i++)
            {
                // validate the adc is sane
                ushort adc = CalibrationSets[offset].CalibrationItems[i].ADC;
                // Each ADC reading must not exceed L and each temperature must be from -148 to
                // 212. Along the set, ADC must never fall and temperature must never rise. Any
                // breach returns false even if a repair was made above.
                if (adc > L)
                    return false;

                // validate the temperature is sane
                double temp = CalibrationSets[offset].CalibrationItems[i].Temperature;
                if (temp < -148.0 || temp > 212.0)
                    return false;

                // if we are past the first pass - validate the sequence
                if (i > 0)
                {
                    if (CalibrationSets[offset].CalibrationItems[i].ADC < CalibrationSets[offset].CalibrationItems[i - 1].ADC)
                        return false;

                    if (CalibrationSets[offset].CalibrationItems[i].Temperature > CalibrationSets[offset].CalibrationItems[i - 1].Temperature)
                        return false;
                }
            }

            // True only when a repair was found and the whole calibration set passed the checks.
            return found;
        }

        /// <summary>
        /// This function returns the marker byte.
        /// </summary>
        /// <param name="mission">The firmware profile of the device.</param>
        /// <returns>returns the marker byte, or zero in the base class.</returns>
        protected virtual byte GetPadByte(FirmwareProfile mission)
        {
            return 0;
        }


        /// <summary>
        /// Validates and adjusts the requested configuration before it is programmed.
        /// </summary>
        /// <param name="mission">The firmware profile of the device.</param>
        /// <param name="btd">The requested configuration.</param>
        /// <param name="devicehandle">The handle of the device.</param>
        /// <returns>Returns the result of the validation.</returns>
        internal virtual ERROR_CODES ValidateConfiguration(FirmwareProfile mission, ProductInfo btd, DraveFenHandle devicehandle)
        {
            // A fast start is always programmed as a button start.
            if (btd.StartMethod == START_METHOD.FAST_START)
                btd.StartMethod = START_METHOD.BUTTON;

            if (btd.NumReadingsConfig > devicehandle.Product.MaxReadings)
                btd.NumReadingsConfig = devicehandle.Product.MaxReadings;

            List<byte> pwordbytes;
            List<byte> uibytes;

            // Firmware below 6 and firmware 9 to 11 encode text with the requested code page,
            // falling back to ASCII if that code page cannot be used. Other firmware always uses
            // UTF-8. This changes the byte counts that are checked against the maximum lengths
            // below.
            if (FirmwareVersion < 6 || (FirmwareVersion > 8 && FirmwareVersion < 12))
            {
                try
                {
                    pwordbytes = new List<byte>(Encoding.GetEncoding(Convert.ToInt32(btd.CodePage)).GetBytes(btd.Password));
                }
                catch
                {
                    pwordbytes = new List<byte>(Encoding.ASCII.GetBytes(btd.Password));
                }

                try
                {
                    uibytes = new List<byte>(Encoding.GetEncoding(Convert.ToInt32(btd.CodePage)).GetBytes(btd.UserInfo));
                }
                catch
                {
                    uibytes = new List<byte>(Encoding.ASCII.GetBytes(btd.UserInfo));
                }
            }
            else
            {
                pwordbytes = new List<byte>(Encoding.UTF8.GetBytes(btd.Password));
                uibytes = new List<byte>(Encoding.UTF8.GetBytes(btd.UserInfo));
            }

            if (btd.Sensors.Count == 0)
            {
                devicehandle.ErrorDetails = "";
                return ERROR_CODES.MISSING_SENSOR_INFO;
            }

            // Firmware 6 to 8 always has the temperature-only flag cleared.
            if (FirmwareVersion > 5 && FirmwareVersion < 9)
            {
                btd.DeviceFlags &= ~DEVICE_FLAGS.TEMPONLY;
            }

            // Sanity check
            if (pwordbytes.Count > devicehandle.Product.MaxPassword || uibytes.Count > devicehandle.Product.MaxUserInfo)
            {
                devicehandle.ErrorDetails = ResourceStrings.GetString(7725);
                return ERROR_CODES.PARAMETER_OUT_OF_RANGE;
            }

            // Check that we can set the requested start method
            if (!devicehandle.Product.StartMethodSupported.HasFlag(btd.StartMethod))
            {
                devicehandle.ErrorDetails = ResourceStrings.GetString(7820);
                return ERROR_CODES.START_METHOD_CONFIG_ERROR;
            }

            // Continuous logging is refused on firmware 3 unless the user is a super user or
            // restricted settings are allowed.
            if (!ReaderOptions.Instance.SuperUser && !ReaderOptions.Instance.AllowRestricted)
            {
                if (FirmwareVersion == 3 && btd.DeviceFlags.HasFlag(DEVICE_FLAGS.LOGGING_CONTINUOUS))
                {
                    devicehandle.ErrorDetails = ResourceStrings.GetString(7895);
                    return ERROR_CODES.DEVICE_CONFIGURATION;
                }
            }

            if (!ReaderOptions.Instance.SuperUser && !ReaderOptions.Instance.AllowRestricted)
            {
                if (btd.DeviceFlags.HasFlag(DEVICE_FLAGS.LOGGING_CONTINUOUS))
                {
                    if (!(SupportsBulkRead()))
                    {
                        devicehandle.ErrorDetails = ResourceStrings.GetString(7895);
                        return ERROR_CODES.DEVICE_CONFIGURATION;
                    }
                }
            }

            // Firmware 2 needs two sensors, because the second sensor's delays are converted
            // below.
            if (btd.Sensors.Count < 1 || (FirmwareVersion == 2 && (btd.Sensors.Count < 2)))
            {
                devicehandle.ErrorDetails = ResourceStrings.GetString(7992);
                return ERROR_CODES.PARAMETER_OUT_OF_RANGE;
            }

            // The delay and limit values are converted in place, so calling this twice converts
            // them twice.
            btd.MaxStartsConfig = ByteConverter.ConvertDelayParameters(btd.MaxStartsConfig);
            btd.DurationLimit = ByteConverter.ConvertDelayParameters(btd.DurationLimit);

            if (FirmwareVersion <= 5)
            {
                btd.Sensors[0].ConsecutiveAlertDelay = ByteConverter.ConvertDelayParameters(btd.Sensors[0].ConsecutiveAlertDelay);
                btd.Sensors[0].NonConsecutiveAlertDelay = ByteConverter.ConvertDelayParameters(btd.Sensors[0].NonConsecutiveAlertDelay);
            }
            if (FirmwareVersion == 2)
            {
                btd.Sensors[1].ConsecutiveAlertDelay = ByteConverter.ConvertDelayParameters(btd.Sensors[1].ConsecutiveAlertDelay);
                btd.Sensors[1].NonConsecutiveAlertDelay = ByteConverter.ConvertDelayParameters(btd.Sensors[1].NonConsecutiveAlertDelay);
            }

            // A start delay longer than the product supports is clamped instead of being rejected.
            if (devicehandle.Product.MaxRecordDelay < btd.StartDelay)
                btd.StartDelay = devicehandle.Product.MaxRecordDelay;

            return ERROR_CODES.SUCCESS;
        }

        internal virtual ERROR_CODES CheckLeaseExpired(FirmwareProfile mission, ProductInfo btd, DraveFenHandle devicehandle)
        {
            ErrorCode = ERROR_CODES.SUCCESS;

            // Refuse mission start if NumberOfStarts >= startcount
            uint NumberOfStarts = devicehandle.Product.NumberOfStarts;

            uint MaxStarts = ByteConverter.RadixConvertFloatUp(GetByteRange(mission.MaximumStartsAllowed[0], mission.MaximumStartsAllowed[1], RawData));
            uint StartDelay = ByteConverter.RadixConvertFloatUp(GetByteRange(mission.CurrentDateAndTime[0], mission.CurrentDateAndTime[1], RawData));
            // The limit applies only when lease control is flagged and the stored second value is
            // non-zero. The start count is compared with the sum of the two stored values, and
            // super users are exempt.
            if (btd.DeviceFlags.HasFlag(DEVICE_FLAGS.LEASE_CONTROL) && StartDelay > 0)
                if (NumberOfStarts >= (MaxStarts + StartDelay))
                    if (!ReaderOptions.Instance.SuperUser)
                        ErrorCode = ERROR_CODES.USE_EXPIRED;

            return ErrorCode;
        }
    }
}
