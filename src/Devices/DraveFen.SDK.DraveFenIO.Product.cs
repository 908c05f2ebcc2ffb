/*
 * Defines four logger device types whose constructors set product name, device id, model, a 16 KB
 * memory size and temperature limits, and whose overrides report bulk-read support and adjust
 * product info. The three TRID devices set RevisionMajor and add extra flags. The 307FW device
 * also overrides disconnect. It stops logging if needed, reads current values from RawData, calls
 * BeginChanges, sets new values and calls WriteChangedBlocks. Only after that succeeds does it
 * call WriteDeviceHeader, which writes the start time and then the start flag.
 */
namespace Devices
{
    class Trid307FDevice : LoggerDevice
    {
        internal Trid307FDevice()
        {
            // The product fields below are assigned after both initialization calls, so any value
            // those calls gave them is replaced.
            PreInitialize();
            InitializeDefaults();
            ProductName = ResourceStrings.GetString(9188);
            DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRID307F;
            DeviceModel = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRID;
            MemorySize = 16384;//16KB
            LowerTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            UpperTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;
        }

        protected override bool SupportsBulkRead()
        {
            return true;
        }
        protected override void ApplyProductInfo(ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
        {
            RevisionMajor = 1;
            // The |= keeps whatever flags the caller already set and only adds FIXED_CELL.
            productInfo.ExtraFlags |= DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.FIXED_CELL;
        }
    }

    class Trid307FwDevice : LoggerDevice
    {
        internal Trid307FwDevice()
        {
            PreInitialize();
            InitializeDefaults();
            ProductName = ResourceStrings.GetString(9207);
            DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRID307FW;
            DeviceModel = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRID;
            MemorySize = 16384;//16KB
            LowerTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            UpperTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;
        }

        protected override bool SupportsBulkRead()
        {
            return true;
        }
        internal override DraveFen.SDK.DraveFenIO.ERROR_CODES Disconnect(FirmwareProfile profile, DraveFen.SDK.DraveFenIO.ProductInfo productInfo, DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
        {
            // The stop byte is written straight to the channel only while the device reports
            // logging; a failure returns before any memory value is changed.
            if (productInfo.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CURRENTLY))
            {
                ErrorCode = WriteByteAt(handle.Channel, 0, profile.LoggingControlAddress[0]);//stop the logger
                if (ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.NO_ERROR)
                {
                    handle.ErrorDetails = ResourceStrings.GetString(3088);
                    return ErrorCode;
                }
            }
            BeginChanges();
            //start Immediately Option
            if (profile.DelayedStartAddress[0] != 0)//delayed
            {
                SetWordAt(profile.DelayedStartAddress[0], 0, false);//reset delayed start
            }
            if (profile.OffsetStartAddress[0] != 0)//offset button start
            {
                SetWordAt(profile.OffsetStartAddress[0], 0, false);//reset offset start
            }
            //Logging Interval
            byte loggingInterval = RawData[System.Convert.ToInt32(profile.LoggingIntervalAddress[0])];
            // Only values strictly above 128 are reduced: 138 becomes 10, while 128 stays
            // unchanged. After the change, the start command is rebuilt and its two checksum bytes
            // are stored at StartCommandAddress and the next address.
            if (loggingInterval > 128)
            {
                loggingInterval -= 128;
                SetByteAt(profile.LoggingIntervalAddress[0], loggingInterval);
                byte[] startChecksum = ByteConverter.ComputeChecksum(BuildStartCommand(profile, true).ToArray());
                SetByteAt(profile.StartCommandAddress[0], startChecksum[0]);
                SetByteAt(profile.StartCommandAddress[0] + 1, startChecksum[1]);
            }
            //Flags
            DraveFen.SDK.DraveFenIO.DATA_FLAGS dataFlags = (DraveFen.SDK.DraveFenIO.DATA_FLAGS)RawData[System.Convert.ToInt32(profile.DataFlagsAddress[0])];
            // There are three paths. Format version 1 or lower, or a password-locked device, only
            // calls WriteUserInfo with true and leaves the data flags untouched. Otherwise the
            // time zone and password flags are rewritten and WriteUserInfo is called with false.
            if (FormatVersion <= 1)
            {
                WriteUserInfo(profile, productInfo, handle, true);
            }
            else if (!dataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_LOCKED))
            {
                if (System.TimeZoneInfo.Local.IsDaylightSavingTime(System.DateTime.Now))
                    dataFlags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.TIMEZONE_DAYLIGHT;
                else dataFlags &= (DraveFen.SDK.DraveFenIO.DATA_FLAGS)~DraveFen.SDK.DraveFenIO.DATA_FLAGS.TIMEZONE_DAYLIGHT;
                // The UTC offset is negated, and 60 is added during daylight saving time. For
                // UTC+2 in summer this gives -120 + 60 = -60.
                int timeZoneOffsetMinutes = (int)System.TimeZoneInfo.Local.GetUtcOffset(System.DateTime.Now).TotalMinutes * -1;
                timeZoneOffsetMinutes += System.TimeZoneInfo.Local.IsDaylightSavingTime(System.DateTime.Now) ? 60 : 0;
                // The offset is stored in 15-minute units as a signed byte, so -60 becomes -4.
                // Integer division truncates toward zero, so -330 becomes -22.
                SetByteAt(profile.TimeZoneAddress[0], ByteConverter.ToSignedByte(timeZoneOffsetMinutes / 15));
                dataFlags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.TIMEZONE_SET;
                // Each password flag is set or cleared to mirror the matching device flag, so a
                // stale bit from RawData never survives.
                if (productInfo.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_ENABLED)) dataFlags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_CONFIG;
                else dataFlags &= (DraveFen.SDK.DraveFenIO.DATA_FLAGS)~DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_CONFIG;
                if (productInfo.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_DOWNLOAD)) dataFlags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_DOWNLOAD;
                else dataFlags &= (DraveFen.SDK.DraveFenIO.DATA_FLAGS)~DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_DOWNLOAD;
                // The flags are converted with GetBytes(..., false), and only element 1 of that
                // array is written as the one data-flags byte.
                SetByteAt(profile.DataFlagsAddress[0], ByteConverter.GetBytes((uint)dataFlags, false)[1]);
                WriteUserInfo(profile, productInfo, handle, false);
            }
            else WriteUserInfo(profile, productInfo, handle, true);
            //Sensor 1 Config
            StatusFlags sensorConfig = (StatusFlags)RawData[System.Convert.ToInt32(profile.Sensor1ConfigAddress[0])];
            // Unless logging is disabled, Reserved is set and bits 0x08 and 0x04 are cleared. The
            // value is computed even when the address check below skips the write.
            if (!handle.Product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.DISABLE_LOGGING))
            {
                sensorConfig |= StatusFlags.Reserved;
                sensorConfig = (StatusFlags)(sensorConfig & ~(StatusFlags)0x08 & ~(StatusFlags)0x04);
            }
            if (profile.Sensor1ConfigAddress[0] != 0)
            {
                SetByteAt(profile.Sensor1ConfigAddress[0], ByteConverter.GetBytes((uint)sensorConfig, false)[1]);
            }
            // The two checksum bytes are packed with the first one high, so [0x12, 0x34] is stored
            // as 0x1234.
            byte[] channelAlarmsU = ByteConverter.ComputeChecksum(ReadResponse(profile, true).ToArray());
            if (profile.ChannelAlarmsAddress[0] != 0)
            {
                SetWordAt(profile.ChannelAlarmsAddress[0], (ushort)((channelAlarmsU[0] << 8) + channelAlarmsU[1]), false);
            }
            // If the block write fails, the method returns with error details and the header is
            // never written, so no start is committed.
            ErrorCode = WriteChangedBlocks(handle.Channel, profile);
            if (ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.NO_ERROR)
            {
                handle.ErrorDetails = ResourceStrings.GetString(3151);
                return ErrorCode;
            }
            //Commit the change
            ErrorCode = WriteDeviceHeader(profile, productInfo, handle);
            return ErrorCode;
        }

        internal override DraveFen.SDK.DraveFenIO.ERROR_CODES WriteDeviceHeader(FirmwareProfile profile, DraveFen.SDK.DraveFenIO.ProductInfo productInfo, DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
        {
            // Nothing is written unless PrepareDevice succeeds.
            ErrorCode = PrepareDevice(profile, productInfo, handle);
            if (ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.NO_ERROR)
            {
                return ErrorCode;
            }
            System.Collections.Generic.List<byte> byteData = new System.Collections.Generic.List<byte>(10);
            FrameFlags logMessage = FrameFlags.Start;
            // The seconds since ProductTimeStart are measured from local time for format version 2
            // and above, and from UTC for older formats.
            if (FormatVersion >= 2)
            {
                byteData.AddRange(ByteConverter.GetBytes((uint)(System.DateTime.Now - ProductTimeStart).TotalSeconds, false));
            }
            else
            {
                byteData.AddRange(ByteConverter.GetBytes((uint)(System.DateTime.UtcNow - ProductTimeStart).TotalSeconds, false));
            }
            // Five zero bytes follow the time value in the same write to StartTimeAddress.
            byteData.Add(0x00);
            byteData.Add(0x00);
            byteData.Add(0x00);
            byteData.Add(0x00);
            byteData.Add(0x00);
            ErrorCode = WriteBytesAt(handle.Channel, byteData, profile.StartTimeAddress[0]);
            if (ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.NO_ERROR)
            {
                return ErrorCode;
            }
            // The start flag is written last, in its own write. If the time write fails, the flag
            // is not written.
            ErrorCode = WriteByteAt(handle.Channel, (byte)logMessage, profile.LogMessageAddress[0]);
            return ErrorCode;
        }

        protected override void ApplyProductInfo(ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
        {
            RevisionMajor = 1;
            productInfo.Version = ResourceStrings.GetString(8839);
            // The |= adds the three TRID firmware flags while keeping any flags already present.
            productInfo .ExtraFlags |= DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.FIXED_CELL |DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.TRID_FW |DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.TRID_FW_SLEEP_START;
        }
    }

    class Trid307RDevice : LoggerDevice
    {
        internal Trid307RDevice()
        {
            PreInitialize();
            InitializeDefaults();
            ProductName = ResourceStrings.GetString(9228);
            DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRID307R;
            DeviceModel = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRID;
            MemorySize = 16384;//16KB
            LowerTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            UpperTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;
        }

        protected override bool SupportsBulkRead()
        {
            return true;
        }

        protected override void ApplyProductInfo(ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
        {
            RevisionMajor = 1;
            // This sets the version string, unlike Trid307FDevice, and adds REPLACEABLE_CELL
            // instead of FIXED_CELL.
            productInfo.Version = ResourceStrings.GetString(8839);
            productInfo.ExtraFlags |= DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.REPLACEABLE_CELL;
        }
    }

    /// <summary>
    /// This type derives from SensorLoggerBase rather than LoggerDevice, uses the TRIL temperature
    /// limits, and uses TRIL8 as both its id and its model.
    /// </summary>
    class Tril8Device : SensorLoggerBase
    {
        internal Tril8Device()
        {
            PreInitialize();
            InitializeDefaults();
            ProductName = ResourceStrings.GetString(9247);
            DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRIL8;
            DeviceModel = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRIL8;
            MemorySize = 16384;//16KB
            LowerTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIL;
            UpperTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_TRIL;
        }
        protected override bool SupportsBulkRead()
        {
            // This is the only device type here that reports no bulk-read support.
            return false;
        }
    }
}
