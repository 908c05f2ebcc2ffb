/*
 * Models one logger product on top of AlertSettingsMapper: it fixes the product's limits, stages
 * and writes a new configuration, decodes the logged readings, and splits the reading count into
 * readings before and after the start point. BuildOutputBuffer fills DataBuffer with the first 57
 * bytes of device memory. ReadConfigFromMemory must run before any pointer is used, since it loads
 * WritePointer, StartPointer, EndIndex and the reading totals that GetMemorySize, DecodeReadings
 * and UpdateReadingCount depend on. Connect stages bytes with SetByte/SetBytes, partly through
 * WriteConfiguration and OnConfigure, then sends a mostly zeroed header image in one burst, calls
 * WriteChangedBlocks and ends with WriteDeviceHeader. Memory is walked in 256-byte pages whose
 * last two bytes are compared against a computed checksum, and alert thresholds are stored as
 * Celsius values scaled by 80.
 */
using DraveFen.SDK;
using System;
using System.Collections.Generic;
using System.Text;

namespace Devices
{
    /// <summary>
    /// Device profile that overrides the base mapper's hooks with this product's fixed values;
    /// nearly every address it touches comes from the FirmwareProfile passed into each method,
    /// while HeaderBytes offsets, the 256-byte page size and the value written by WriteDeviceHeader
    /// are literals in this class.
    /// </summary>
    internal class UsricDevice : AlertSettingsMapper
    {
        /// <summary>
        /// The channelInfoVerified argument ends up in ChannelInfoVerified, which ParseResponse
        /// tests: with the default false, ParseResponse adds LEASE_CONTROL and runs the
        /// lease-expiry checks on every parse.
        /// </summary>
        internal UsricDevice(bool channelInfoVerified = false)
        {
            // Both setup calls come first so that the product-specific assignments below overwrite
            // anything they set; moving them after the assignments would let their values win.
            PreInitialize();
            InitializeDefaults();

            //Sets values unique to this product

            //Device Limits
            //maximum record of interval
            MaxRecordDelay = 65535000;
            //minimum logging interval in ms
            MinLogInterval = 60000;

            //Device model and product name
            DeviceModel = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC;
            // DeviceID differs from DeviceModel and is the value DecodeReadings prints at the head
            // of its debug log.
            DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC4P;
            // Product name text is looked up by number in the resource table rather than written
            // here.
            ProductName = ResourceStrings.GetString(3568);

            //maximum buffer that the device can have at one time
            MaxBuffer = 3937;
            //total memory in the product
            MemorySize = 8192;

            // These limits are in Celsius; OnConfigure and LoadAlertSettings convert them to
            // SelectedScale before clamping alert thresholds against them.
            LowerTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            UpperTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;

            // Read back by ParseResponse to decide whether lease flags are computed.
            ChannelInfoVerified = channelInfoVerified;

            // Stored for the base class's channel handling; nothing else in this class reads
            // ChipType.
            ChipType = FlowControl.Software;

            // UserInfoBytes and MemorySize2 are only set here; this class does not read them
            // again.
            UserInfoBytes = 46;
            MemorySize2 = 256;
        }

        /// <summary>
        /// Returns false in every case for this product.
        /// </summary>
        protected override bool SupportsBulkRead()
        {
            return false;
        }

        /// <summary>
        /// Both operands are two-byte values taken from HeaderBytes with the higher index as the
        /// high byte: the divisor from bytes 4 and 3, the dividend from bytes 34 and 33.
        /// </summary>
        protected override UInt16 CalculateBatteryCapacity(FirmwareProfile firmware)
        {
            UInt16 icOffset;
            // Example: HeaderBytes[4]=0x01 and HeaderBytes[3]=0x00 give icOffset = 256.
            icOffset = (UInt16)((HeaderBytes[4] << 8) + HeaderBytes[3]);

            // The product is computed in double before the cast, so the fraction is dropped only
            // at the end; with 0x0110 = 272 in bytes 34/33 and icOffset 256, 272 * 10 / 256 =
            // 10.625 returns 10.
            return (UInt16)((((UInt16)((HeaderBytes[34] << 8) + HeaderBytes[33])) * (10d)) / icOffset);
        }

        /// <summary>
        /// No check is made on the arguments; SUCCESS is returned for any configuration.
        /// </summary>
        internal override DraveFen.SDK.DraveFenIO.ERROR_CODES ValidateConfig(FirmwareProfile firmware, DraveFen.SDK.DraveFenIO.ProductInfo productInfo, DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
        {
            return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
        }

        /// <summary>
        /// Returns the first failing step's code: PC clock, lease, optional password/config
        /// validation, status-register write while logging, then the changed-block write; after
        /// that the result of WriteDeviceHeader is returned. Between those checks it stages all
        /// configuration bytes, so an early return leaves nothing sent beyond the steps already
        /// done.
        /// </summary>
        internal override DraveFen.SDK.DraveFenIO.ERROR_CODES Connect(FirmwareProfile firmware, DraveFen.SDK.DraveFenIO.ProductInfo productInfo, DraveFen.SDK.DraveFenIO.DraveFenHandle handle, bool writePassword = true)
        {
            // The PC clock is compared with a date read from the resource table; a current time
            // earlier than that date stops Connect before any byte is written to the device.
            if ((DateTime.Now - DateTime.Parse(ResourceStrings.GetString(3067))).TotalSeconds < 0)
            {
                ErrorCode = DraveFen.SDK.DraveFenIO.ERROR_CODES.INVALID_PC_CLOCK;
                return ErrorCode;
            }

            // A lease failure returns immediately with CheckLeaseExpired's code left in ErrorCode.
            ErrorCode = CheckLeaseExpired(firmware, productInfo, handle);
            if (ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS) return ErrorCode;

            //Write password
            if (writePassword)
            {
                // Skipped when writePassword is false, so a caller can reconfigure without the
                // validation step.
                ErrorCode = ValidateConfiguration(firmware, productInfo, handle);
                if (ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS) return ErrorCode;
            }

            int utcOffset;
            byte controlByte;
            byte authByte;
            ResponseCode status;
            List<byte> sendBuffer;

            //Set page pointer to postire pointer only during communication
            if (productInfo.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CURRENTLY))
            {
                // The empty list is sent to the status register address twice, in continuous and
                // then burst mode; only the second call's code stays in ErrorCode for the check
                // below.
                List<byte> wSendBuffer = new List<byte>(8);
                ErrorCode = handle.Channel.WriteCommand(firmware.StatusRegister[0], wSendBuffer, ReadMode.Continuous, 2);
                ErrorCode = handle.Channel.WriteCommand(firmware.StatusRegister[0], wSendBuffer, ReadMode.Burst, 2);
            }
            // When the device was not logging, no write ran and ErrorCode still holds SUCCESS from
            // the lease and validation steps, so this check can only fail on the status-register
            // write.
            if (ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS)
            {
                // The failure text is taken from the resource table.
                handle.ErrorDetails = ResourceStrings.GetString(3088);
                return ErrorCode;
            }

            //VendorDataInit
            BeginChanges();

            //Number of readings for maximum logging interval
            if (productInfo.NumReadingsConfig > 0)
                SetBytes(firmware.ReadingsConfigRegister[0], ByteConverter.ReverseArray(ByteConverter.ToBytes((UInt16)productInfo.NumReadingsConfig, false)));
            else
                //Use device forced 16bit read count value
                SetBytes(firmware.ReadingsConfigRegister[0], ByteConverter.ReverseArray(ByteConverter.ToBytes((UInt16)productInfo.MaxReadings, false)));

            //Write delay interval
            if (firmware.StartDelayRegister[0] != 0)
                SetBytes(firmware.StartDelayRegister[0], ByteConverter.ReverseArray(ByteConverter.ToBytes((UInt16)(productInfo.StartDelay / 1000), false)));

            //Write log interval
            SetBytes(firmware.LogIntervalRegister[0], ByteConverter.ReverseArray(ByteConverter.ToBytes(GetAdjustedLogInterval(productInfo, handle), false)));

            //Write the time difference from GMT
            utcOffset = (int) (TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes * -1);
            // GetUtcOffset already includes daylight saving, so one hour is added back to store
            // the standard-time offset: a zone at UTC+1 in summer reports +120 minutes, giving
            // -120 + 60 = -60.
            if (TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now))
                utcOffset += 60;
            // The offset is stored in quarter hours with integer division: -60 / 15 = -4, and a
            // zone at UTC+5:30 gives -330 / 15 = -22; the signed count goes through
            // SignedToUnsignedByte before being staged as one byte.
            SetByte(firmware.UtcOffsetRegister[0], ByteConverter.SignedToUnsignedByte(utcOffset / 15));

            // Stages the DA control bytes, the data-flag byte and the user info before the rest of
            // the configuration below.
            WriteConfiguration(firmware, productInfo, handle);

            //Authentication byte
            authByte = RawData[Convert.ToInt32(firmware.AuthRegister[0])];
            // An authentication byte of 0x00 or 0xFF counts as unset and is replaced by the byte
            // found at AuthDefaultRegister in RawData; any other value is kept.
            if ((authByte == 0x00) || (authByte == 0xFF))
                //Set to default value
                SetByte(firmware.AuthRegister[0], RawData[Convert.ToInt32(firmware.AuthDefaultRegister[0])]);

            // The third argument is false here, and the values passed come from handle.Product
            // rather than from the requested productInfo.
            StoreProductInfo(firmware, handle.Product, false);

            //Temperature scale
            LControl = (DraveFen.SDK.DraveFenIO.LCONTROL) RawData[Convert.ToInt32(firmware.LControlRegister[0])];
                   
            //enables the ability to stop a log with the push button
            if (productInfo.LControl.HasFlag(DraveFen.SDK.DraveFenIO.LCONTROL.ALLOWPUSHBUTTONSTOP))
                LControl |= DraveFen.SDK.DraveFenIO.LCONTROL.ALLOWPUSHBUTTONSTOP;
            else
                LControl = LControl & ~DraveFen.SDK.DraveFenIO.LCONTROL.ALLOWPUSHBUTTONSTOP;
            //inhibits the LED from toggeling.
            if (productInfo.LControl.HasFlag(DraveFen.SDK.DraveFenIO.LCONTROL.INHIBITOKLED))
                LControl |= DraveFen.SDK.DraveFenIO.LCONTROL.INHIBITOKLED;
            else
                LControl = LControl & ~DraveFen.SDK.DraveFenIO.LCONTROL.INHIBITOKLED;
            //enables a restart after the log has been started
            if (productInfo.LControl.HasFlag(DraveFen.SDK.DraveFenIO.LCONTROL.ALLOWRESTART))
                LControl |= DraveFen.SDK.DraveFenIO.LCONTROL.ALLOWRESTART;
            else
                LControl = LControl & ~DraveFen.SDK.DraveFenIO.LCONTROL.ALLOWRESTART;
            //disables the pause at USB disconnect feature
            if (productInfo.LControl.HasFlag(DraveFen.SDK.DraveFenIO.LCONTROL.DISABLEPAUSEONUSB))
                LControl = (DraveFen.SDK.DraveFenIO.LCONTROL)(LControl | DraveFen.SDK.DraveFenIO.LCONTROL.DISABLEPAUSEONUSB);
            else
                LControl = LControl & ~(DraveFen.SDK.DraveFenIO.LCONTROL.DISABLEPAUSEONUSB);
            //LogIfNoReadings
            if (productInfo.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CONTINUOUS) ||
                productInfo.LControl.HasFlag(DraveFen.SDK.DraveFenIO.LCONTROL.QUICKSTARTENABLE))
                LControl = LControl | DraveFen.SDK.DraveFenIO.LCONTROL.QUICKSTARTENABLE;
            else
                LControl &= ~DraveFen.SDK.DraveFenIO.LCONTROL.QUICKSTARTENABLE;
            // LControl starts from the byte stored on the device, and only these five bits are
            // then forced to match productInfo.LControl, so every other bit keeps its stored
            // value; QUICKSTARTENABLE is also set for continuous logging. The enum is then staged
            // as a single byte.
            SetByte(firmware.LControlRegister[0], (Byte)LControl);

            //Alert configuration
            OnConfigure(firmware, productInfo, handle);

            //Number of button pushes 
            controlByte = RawData[Convert.ToInt32(firmware.ButtonPushRegister[0])];
            // Only values above 128 lose bit 7, so 0x83 becomes 0x03 while exactly 0x80 is left
            // alone; DecodeReadings reads this same bit 0x80 to choose the attribute of every
            // decoded reading.
            if (controlByte > 128)
            {
                controlByte -= 128;
                SetByte(firmware.ButtonPushRegister[0], controlByte);
                // The checksum is computed only after the button byte is changed, and its two
                // bytes go to ConfigChecksumRegister and the address right after it.
                byte[] checkSumsBytes = ByteConverter.ComputeBlockChecksum(BuildStartCommand(firmware, true).ToArray());
                SetByte(firmware.ConfigChecksumRegister[0], checkSumsBytes[0]);
                SetByte(firmware.ConfigChecksumRegister[0] + 1, checkSumsBytes[1]);
            }

            //Start Date in seconds
            if (productInfo.StartMethod == DraveFen.SDK.DraveFenIO.START_METHOD.DATE_TIME)
            {
                // A start time that is past or less than two seconds away is moved to now plus two
                // seconds; this also rewrites productInfo.NextStart.
                if (productInfo.NextStart < (DateTime.Now + new TimeSpan(0, 0, 2)))
                    productInfo.NextStart = (DateTime.Now + new TimeSpan(0, 0, 2));
                // The start is stored as whole seconds since ProductTimeStart, with the fraction
                // dropped by the UInt32 cast and the ToBytes output reversed, as for every
                // multi-byte field in this method.
                byte[] newValue = ByteConverter.ReverseArray(ByteConverter.ToBytes((UInt32)(productInfo.NextStart - ProductTimeStart).TotalSeconds, false));
                SetBytes(firmware.StartDateRegister[0], newValue);
            }

            // The checks below run in order, so the prestart flag wins over the start method; a
            // DATE_TIME start without prestart keeps this default.
            status = ResponseCode.Expired; //downloadonly

            if (productInfo.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.ENABLED_PRESTART)) //status force prestart
                status = ResponseCode.Pending;
            else if (productInfo.StartMethod == DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON) //status waiting for button
                status = ResponseCode.Conflict;
            else if (productInfo.StartMethod == DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON_SLEEP)
                status = ResponseCode.NotFound;
            // The same status value is also written into the header image below, at the status
            // register offset.
            SetByte(firmware.StartStatusRegister[0], (Byte)status);

            //Time of the device.
            SetBytes(firmware.DeviceTimeRegister[0], ComputeChecksum(firmware, true), false);

            //Set new device header
            sendBuffer = new List<byte>((Int32)(firmware.HeaderRegister[0] + firmware.HeaderRegister[1]));
            // The list constructor only reserves capacity, so zeros are added until the list has
            // HeaderRegister[0] + HeaderRegister[1] elements; without them the indexed assignments
            // below would throw.
            for (int i = 0; i < (firmware.HeaderRegister[0] + firmware.HeaderRegister[1]); i++)
                sendBuffer.Add(0);
            // Only the status byte takes a nonzero value among these fields; the header flags byte
            // is cleared.
            sendBuffer[(int)firmware.StatusRegister[0]] = (byte)status;
            sendBuffer[(int)firmware.HeaderFlagsRegister[0]] = (byte)0;
            // Clears the stop pointer in the header image; each ReplaceRange edits sendBuffer
            // through its ref parameter.
            List<byte> dudIgnore1 = ByteConverter.ReplaceRange(ref sendBuffer, firmware.StopPointerRegister[0], ByteConverter.ToBytes(0u, false));

            // Uses the same test as the QUICKSTARTENABLE bit above: continuous or quick-start logs
            // begin with zero readings written, others with the configured reading count.
            if (productInfo.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CONTINUOUS) || productInfo.LControl.HasFlag(DraveFen.SDK.DraveFenIO.LCONTROL.QUICKSTARTENABLE))
                ByteConverter.ReplaceRange(ref sendBuffer, firmware.ReadingsWrittenRegister[0], ByteConverter.ToBytes(0u, false));
            else
                ByteConverter.ReplaceRange(ref sendBuffer, firmware.ReadingsWrittenRegister[0], ByteConverter.ReverseArray(ByteConverter.ToBytes((UInt16)productInfo.NumReadingsConfig, false)));

            // Configuration time and clock time are both set to whole seconds since
            // ProductTimeStart.
            List<byte> dudIgnore3 = ByteConverter.ReplaceRange(ref sendBuffer, firmware.ConfigTimeRegister[0], ByteConverter.ReverseArray(ByteConverter.ToBytes((UInt32)(DateTime.Now - ProductTimeStart).TotalSeconds, false)));
            List<byte> dudIgnore4 = ByteConverter.ReplaceRange(ref sendBuffer, firmware.ClockTimeRegister[0], ByteConverter.ReverseArray(ByteConverter.ToBytes((UInt32)(DateTime.Now - ProductTimeStart).TotalSeconds, false)));

            //Set the range of bytes in sendBytes to the config bytes
            List<byte> dudIgnore5 = ByteConverter.ReplaceRange(ref sendBuffer, firmware.ConfigBlockRegister[0], DataBuffer.GetRange((int)firmware.ConfigBlockRegister[0], (int)firmware.ConfigBlockRegister[1]).ToArray());

            // Start pointer zeroed in the header image.
            ByteConverter.ReplaceRange(ref sendBuffer, firmware.StartPointerRegister[0], ByteConverter.ToBytes(0u, false));

            //Write User Info in raw format
            sendBuffer[(int)firmware.UserInfoLengthRegister[0]] = 0;
            // User info and password lengths are zero here, and the user info header below is
            // cleared as well.
            sendBuffer[(int)firmware.PasswordLengthRegister[0]] = 0;
            ByteConverter.ReplaceRange(ref sendBuffer, firmware.UserInfoHeaderRegister[0], ByteConverter.ToBytes(0u, false));

            // Both reserved fields and the start of the header area are zeroed; HeaderRegister[0]
            // is an offset inside this same buffer, whose length is HeaderRegister[0] +
            // HeaderRegister[1].
            List<byte> dudIgnore8 = ByteConverter.ReplaceRange(ref sendBuffer, firmware.ReservedRegister1[0], ByteConverter.ToBytes(0u, false));
            ByteConverter.ReplaceRange(ref sendBuffer, firmware.ReservedRegister2[0], ByteConverter.ToBytes(0u, false));
            ByteConverter.ReplaceRange(ref sendBuffer, firmware.HeaderRegister[0], ByteConverter.ToBytes(0u, false));

            // The whole header image goes out in one burst starting at the status register
            // address; then WriteChangedBlocks sends the changed blocks over the same channel, and
            // its code decides whether Connect fails here.
            DraveFen.SDK.DraveFenIO.ERROR_CODES sendMessageStatus = handle.Channel.WriteCommand(firmware.StatusRegister[0], sendBuffer, ReadMode.Burst, 2);
            ErrorCode = WriteChangedBlocks(handle.Channel, firmware);
            if (ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS)
            {
                // Failure text for the block write, also taken from the resource table.
                handle.ErrorDetails = ResourceStrings.GetString(3151);
                return ErrorCode;
            }

            // Runs last, after all other writes, and its code becomes Connect's result.
            ErrorCode = WriteDeviceHeader(firmware, productInfo, handle);
            return ErrorCode;
        }

        /// <summary>
        /// Writes the single byte value 33 at the StopCommandRegister address; productInfo is not
        /// consulted.
        /// </summary>
        internal override DraveFen.SDK.DraveFenIO.ERROR_CODES WriteDeviceHeader(FirmwareProfile firmware, DraveFen.SDK.DraveFenIO.ProductInfo productInfo, DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
        {
            ErrorCode = WriteByteAt(handle.Channel, 33, firmware.StopCommandRegister[0]);

            return ErrorCode;
        }

        /// <summary>
        /// The byte at LogIntervalCodeRegister in RawData is taken as a character-set number and
        /// mapped to a code page with CodePageFromCharSet.
        /// </summary>
        protected override UInt32 GetCodePage(FirmwareProfile firmware)
        {
            return Convert.ToUInt32(ByteConverter.CodePageFromCharSet(Convert.ToUInt16(RawData[Convert.ToInt32(firmware.LogIntervalCodeRegister[0])])));
        }

        /// <summary>
        /// Reads the password and user info fields from RawData, trims them and decodes them with
        /// the product's code page, using Windows-1252 when no code page is set or the set one
        /// cannot be used.
        /// </summary>
        protected override void ReadCredentials(FirmwareProfile firmware, ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
        {
            byte[] rawPassword = GetByteRange(firmware.PasswordRegister[0], firmware.PasswordRegister[1], RawData);
            byte[] rawUserInfo = GetByteRange(firmware.UserInfoRegister[0], firmware.UserInfoRegister[1], RawData);

            // A field whose first two bytes are both 0xFF gets 0x00 in its first byte before
            // trimming; a field with a single leading 0xFF is left as read.
            if ((rawPassword[0] == 0xFF && rawPassword[1] == 0xFF) || (rawUserInfo[0] == 0xFF && rawUserInfo[1] == 0xFF))
            {
                if (rawPassword[0] == 0xFF && rawPassword[1] == 0xFF)
                    rawPassword[0] = 0x00;
                if (rawUserInfo[0] == 0xFF && rawUserInfo[1] == 0xFF)
                    rawUserInfo[0] = 0x00;
            }

            // TrimStringBytes may hand back null, which is why each field is tested for null
            // before decoding.
            rawPassword = ByteConverter.TrimStringBytes(rawPassword);
            rawUserInfo = ByteConverter.TrimStringBytes(rawUserInfo);

            // CodePage 0 means no code page was set, so Windows-1252 is used directly.
            if (productInfo.CodePage == 0)
            {
                if (!ReferenceEquals(rawPassword, null))
                    productInfo.Password = Encoding.GetEncoding(1252).GetString(rawPassword);
                if (!ReferenceEquals(rawUserInfo, null))
                    productInfo.UserInfo = Encoding.GetEncoding(1252).GetString(rawUserInfo);
            }
            else
            {
                if (!ReferenceEquals(rawPassword, null))
                {
                    // Encoding.GetEncoding throws for a code page number it does not support; the
                    // catch then decodes the same bytes as Windows-1252 instead of failing.
                    try
                    {
                        productInfo.Password = Encoding.GetEncoding(Convert.ToInt32(productInfo.CodePage)).GetString(rawPassword);
                    }
                    catch
                    {
                        productInfo.Password = Encoding.GetEncoding(1252).GetString(rawPassword);
                    }
                }

                if (!ReferenceEquals(rawUserInfo, null))
                {
                    // Same fallback as for the password, applied separately, so one field can
                    // decode with the product's code page and the other with Windows-1252.
                    try
                    {
                        productInfo.UserInfo = Encoding.GetEncoding(Convert.ToInt32(productInfo.CodePage)).GetString(rawUserInfo);
                    }
                    catch
                    {
                        productInfo.UserInfo = Encoding.GetEncoding(1252).GetString(rawUserInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Adds correction items to CalibrationSets[setIndex] and returns false only if an
        /// exception stops the loop; items added before the failure stay in the set.
        /// </summary>
        protected override bool ReadCorrectionItems(FirmwareProfile firmware, byte sensor, int setIndex)
        {
            // CalInstallKey is read even when no calibration data is present.
            CalInstallKey = RawData[Convert.ToInt32(firmware.CalInstallKeyRegister[0])];
            // A CalInfo byte of 0 means there are no items, which counts as success.
            if (RawData[Convert.ToInt32(firmware.CalInfoRegister[0])] == 0)
                return true;

            // The CalInfo byte is split into two nibbles: calcData[0] becomes CalVersion and
            // calcData[1] is the item count, so at most 15 items are read.
            byte[] calcData = ByteConverter.SplitNibbles(RawData[Convert.ToInt32(firmware.CalInfoRegister[0])]);
            CalVersion = calcData[0];

            try
            {
                for (int i = 0; i < calcData[1]; i++)
                {
                    // Items are 3 bytes apart starting at CalDataRegister: a 2-byte signed
                    // reference value and then a 1-byte signed measured value; item 2 starts at
                    // base + 6.
                    UInt32 address = Convert.ToUInt32(firmware.CalDataRegister[0] + (i * 3));
                    Int16 refData = ByteConverter.ToSignedValue(Convert.ToUInt16(ByteConverter.ToUInt32(GetByteRange(address, 2, RawData))));
                    byte measData = RawData[Convert.ToInt32(address + 2)];
                    // Both values are stored in tenths: a reference of 250 becomes 25.0 and a
                    // measured byte of -3 becomes -0.3.
                    Double refValue = Convert.ToDouble(refData) / 10;
                    Double distortionValue = Convert.ToDouble(ByteConverter.ToSignedValue(measData)) / 10;
                    DraveFen.SDK.DraveFenIO.CorrectionItem correctionItem = new DraveFen.SDK.DraveFenIO.CorrectionItem(refValue, distortionValue);
                    CalibrationSets[setIndex].CorrectionItems.Add(correctionItem);
                }
            }
            catch { return false; }
            return true;
        }

        /// <summary>
        /// Returns how many bytes of memory hold log data: all of memory when ShouldLogReading
        /// reports the buffer as wrapped, otherwise the stop position rounded up to a 256-byte page
        /// and capped at MemorySize.
        /// </summary>
        protected override UInt32 GetMemorySize(FirmwareProfile firmware, DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
        {
            // Called first so WritePointer reflects the header currently in DataBuffer.
            ReadConfigFromMemory(firmware);
            if (ShouldLogReading(firmware, productInfo))
                return MemorySize;
            // ReadingLayout[0] is the header length and ReadingLayout[1] the bytes per reading
            // slot; with 2-byte slots and a 16-byte header, WritePointer 200 gives 416.
            UInt32 bufferEOM = WritePointer * firmware.ReadingLayout[1] + firmware.ReadingLayout[0];
            // Anything under one page is read as a full page, so 216 becomes 256.
            if (bufferEOM < 256)
                bufferEOM = 256;
            else
                bufferEOM += 256 - (bufferEOM % 256);
            // The page rounding can pass the end of memory, so the result is capped at MemorySize.
            if (bufferEOM > MemorySize)
                bufferEOM = MemorySize;
            return bufferEOM;
        }

        /// <summary>
        /// Decodes every reading slot between the header and the end of the logged area into
        /// productInfo.Readings. It walks 256-byte pages, cuts passes short at the start and stop
        /// pointers, checks each pass's checksum, marks unchecked readings, rotates a wrapped log
        /// into order and back-dates timestamps. It always returns SUCCESS; checksum failures only
        /// set NOTVALIDATED and possibly ReadRepeat.
        /// </summary>
        internal override DraveFen.SDK.DraveFenIO.ERROR_CODES DecodeReadings(FirmwareProfile firmware, ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo, SerialDeviceBase device, DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
        {
            // Refreshes WritePointer, StartPointer and EndIndex before any of them is used below.
            ReadConfigFromMemory(firmware);
            // Readings are rebuilt from scratch on each call.
            productInfo.Readings.Clear();

            //read flags
            bool bufferWrapped = ShouldLogReading(firmware, productInfo);
            // repeatFlag holds the checksum result for the current pass and decides whether its
            // readings are marked NOTVALIDATED.
            bool repeatFlag = false;
            // The next four flags choose how memBlocksRead moves after a shortened pass; they are
            // cleared together once used.
            bool advanceByLength = false;
            bool advancePastLength = false;
            bool jumpToStart = false;
            bool jumpPastWrap = false;
            // stopInBlock and startInBlock are recomputed each pass; bufferFull and
            // validateSegment choose which checksum a pass is tested against and are cleared once
            // that test runs.
            bool stopInBlock = false;
            bool startInBlock = false;
            bool bufferFull = false;
            bool validateSegment = false;

            //Memory reading variables
            UInt32 headerLength = firmware.ReadingLayout[0];
            // Every slot, including each page's checksum slot, is messageBytesCount bytes wide.
            UInt32 messageBytesCount = firmware.ReadingLayout[1];
            // A page holds one slot fewer than 256 / messageBytesCount because its last slot holds
            // the checksum: with 2-byte slots, (256 - 2) / 2 = 127 readings.
            UInt32 readingsPerMemBlock = Convert.ToUInt32((256 - messageBytesCount) / messageBytesCount);
            // The first page also holds the header: with a 16-byte header, 127 - 16 / 2 = 119
            // readings, ending at byte 16 + 119 * 2 = 254.
            UInt32 memBlocksPerMaxLogInterval = readingsPerMemBlock - headerLength / messageBytesCount;
            // An unwrapped log ends at the stop pointer: WritePointer readings past the header. A
            // wrapped log must be read to the end of memory.
            UInt32 bufferEOM = bufferWrapped ? MemorySize : WritePointer * messageBytesCount + headerLength;
            // Always 0, so the loop limit is simply bufferEOM.
            UInt32 startAddressBufferStart = 0;
            UInt32 startAddressBufferEnd = 0;
            // Size of the window re-read from the device when a checksum fails.
            UInt32 startBufferLength = 256;
            // Despite the name this is a slot index, not a block count; its byte address is
            // memBlocksRead * messageBytesCount + headerLength.
            UInt32 memBlocksRead = startAddressBufferStart;
            UInt32 readMemBlocksLength = 0;
            // Slot index of the first slot on the page being read.
            UInt32 wrappedStartBlockAdr = 0;

            //Verify readings (CRC check)
            List<DraveFen.SDK.DraveFenIO.SensorReading> allSensorReadings = new List<DraveFen.SDK.DraveFenIO.SensorReading>((int)productInfo.NumOfReadings);
            // One entry per pass, used only by the debug log.
            List<Boolean> allrepeatedCRC_isOK = new List<bool>();
            // Bit 7 of the button byte in RawData selects the attribute given to every reading
            // decoded below, since crcOK_readingAttr is reset to this value on each pass.
            DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES lastReadingAttr = (RawData[Convert.ToInt32(firmware.ButtonPushRegister[0])] & (0x80)) > 0 ? DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.ALARM1CONDITIONSTART : DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.DEFAULT;

            // Runs while the current slot's byte address is below the end of the logged area.
            while (memBlocksRead * messageBytesCount + headerLength < startAddressBufferStart + bufferEOM)
            {
                //Used to detecte the duplication in the buffer
                DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES crcOK_readingAttr = lastReadingAttr;

                // Slot 0 and any position up to the first page's count read the shorter first
                // page; other passes read a full page.
                readMemBlocksLength = readingsPerMemBlock;
                if (memBlocksRead <= memBlocksPerMaxLogInterval)
                    readMemBlocksLength = memBlocksPerMaxLogInterval;

                //Reached EOM 
                if (0 == ((memBlocksRead * messageBytesCount + headerLength) & 0xFF))
                {   // checks for the overflow condition at page boundary
                    // A slot whose byte address is a multiple of 256 starts a page: with 2-byte
                    // slots and a 16-byte header, slot 120 is at 256.
                    wrappedStartBlockAdr = memBlocksRead;
                }

                //Ovewrapped partial memory logic
                stopInBlock = wrappedStartBlockAdr < WritePointer && !(wrappedStartBlockAdr + readMemBlocksLength < WritePointer);
                // stopInBlock and startInBlock test whether WritePointer or StartPointer lies
                // between this page's first slot and that slot plus the pass length, both ends
                // included; page start 120 with length 127 includes WritePointer 247.
                startInBlock = wrappedStartBlockAdr < StartPointer && !(wrappedStartBlockAdr + readMemBlocksLength < StartPointer);
                if (stopInBlock || startInBlock)
                {
                    if (stopInBlock && startInBlock)
                    {
                        // Both pointers on this page and the pass is at the page start.
                        if (memBlocksRead == wrappedStartBlockAdr)
                        {
                            // Stop before start: read up to WritePointer, jump to StartPointer
                            // next, and check the pass against the full checksum.
                            if (StartPointer > WritePointer)
                            {
                                readMemBlocksLength = WritePointer - memBlocksRead;
                                jumpToStart = true;
                                bufferFull = true;
                            }
                            else
                            {
                                // Start before stop: read up to StartPointer, continue right
                                // there, and check the pass against the segment checksum.
                                readMemBlocksLength = StartPointer - memBlocksRead;
                                advanceByLength = true;
                                validateSegment = true;
                            }
                        }
                        else if (StartPointer > WritePointer)
                        {
                            // Reached after jumping to StartPointer: reads from there to the page
                            // end, e.g. page start 120, length 127 and StartPointer 150 give 97
                            // slots.
                            readMemBlocksLength = wrappedStartBlockAdr + readMemBlocksLength - StartPointer;
                            advancePastLength = true;
                        }
                        else
                        {
                            // Start then stop on one page: only the slots between them are read,
                            // and a wrapped buffer then skips to the following page.
                            readMemBlocksLength = WritePointer - StartPointer;
                            bufferFull = true;
                            if (bufferWrapped) jumpPastWrap = true;
                        }
                    }
                    else if (stopInBlock)
                    {
                        //modified by length for prestart
                        readMemBlocksLength = WritePointer - memBlocksRead;
                        // Only the stop pointer is on this page: the pass ends at WritePointer and
                        // is checked against the full checksum.
                        bufferFull = true;
                    }
                    //because of prestart reading, end block is before start block
                    else if (!LTStatus.HasFlag(StatusFlags.Locked))
                    {
                        //modified by length for normal
                        if (memBlocksRead == wrappedStartBlockAdr)
                        {
                            // Start pointer on this page while the status is not Locked: the first
                            // part up to StartPointer is read and checked against the segment
                            // checksum, then reading resumes at StartPointer.
                            readMemBlocksLength = StartPointer - memBlocksRead;
                            advanceByLength = true;
                            validateSegment = true;
                        }
                        else
                        {
                            // Resumed at StartPointer: the pass is shortened by the slots before
                            // it, e.g. 127 - (150 - 120) = 97.
                            readMemBlocksLength -= StartPointer - wrappedStartBlockAdr;
                            advancePastLength = true;
                        }
                    }
                }

                //Create blocks and read sensor readings
                List<byte> arrMemBlock = ExtendedRawData.GetRange(Convert.ToInt32(memBlocksRead * messageBytesCount + headerLength), Convert.ToInt32(readMemBlocksLength * messageBytesCount));
                // Each slot becomes one reading whatever the checksum result; failed passes are
                // only marked afterwards.
                List<DraveFen.SDK.DraveFenIO.SensorReading> readingsArray = new List<DraveFen.SDK.DraveFenIO.SensorReading>();

                for (int n = 0; n < readMemBlocksLength; n++)
                {
                    UInt32 startingAddress = Convert.ToUInt32(memBlocksRead * messageBytesCount + headerLength + (n * messageBytesCount));
                    // The last argument passed to GetSensorReading is 0.
                    readingsArray.Add(GetSensorReading(startingAddress, crcOK_readingAttr, ref productInfo, 0));
                }

                //Verify CRC
                List<byte> checksumLocation = new List<byte>(2);
                // checksumLocation holds the stored bytes and checkSumsBytes the computed ones;
                // each branch below fills both.
                byte[] checkSumsBytes = new byte[2];
                // A pass that ends at the start pointer is checked with the segment checksum
                // against SegmentChecksumRegister.
                if (validateSegment)
                {
                    //final block
                    checkSumsBytes = ByteConverter.ComputeSegmentChecksum(arrMemBlock.ToArray());
                    // The stored segment checksum is read from ExtendedRawData, not from the
                    // header in DataBuffer.
                    checksumLocation = ExtendedRawData.GetRange((int)firmware.SegmentChecksumRegister[0], (int)firmware.SegmentChecksumRegister[1]);
                    validateSegment = false;
                }
                else if (bufferFull)
                {
                    // A pass that ends at the stop pointer is first checked against the full
                    // checksum stored in DataBuffer as a low and a high byte.
                    checkSumsBytes = ByteConverter.ComputeSegmentChecksum(arrMemBlock.ToArray());
                    checksumLocation.Add(DataBuffer[(int)firmware.FullChecksumLowRegister[0]]);
                    checksumLocation.Add(DataBuffer[(int)firmware.FullChecksumHighRegister[0]]);
                    bufferFull = false;
                    // If that does not match, the pass is checked again as an ordinary block
                    // against its page-end bytes.
                    if (checksumLocation[0] != checkSumsBytes[0] || checksumLocation[1] != checkSumsBytes[1])
                    {
                        checkSumsBytes = ByteConverter.ComputeBlockChecksum(arrMemBlock.ToArray());
                        // The stored checksum sits in the page's last two bytes: address 272 gives
                        // 272 & 0xFF00 = 256, plus 254 = 510.
                        UInt32 memBlockEndAddress = ((memBlocksRead * messageBytesCount + headerLength) & 0xFF00) + 254;
                        checksumLocation = ExtendedRawData.GetRange(Convert.ToInt32(memBlockEndAddress), 2);
                    }
                }
                else
                {
                    // Default case: block checksum compared with the two bytes at the page end.
                    checkSumsBytes = ByteConverter.ComputeBlockChecksum(arrMemBlock.ToArray());
                    UInt32 memBlockEndAddress = ((memBlocksRead * messageBytesCount + headerLength) & 0xFF00) + 254;
                    checksumLocation = ExtendedRawData.GetRange(Convert.ToInt32(memBlockEndAddress), 2);
                }

                // Both bytes must match for the pass to count as verified.
                if ((checksumLocation[0] != checkSumsBytes[0] || checksumLocation[1] != checkSumsBytes[1]))
                {
                    //Keep track of anomolies in readings
                    if (startAddressBufferEnd < memBlocksRead * messageBytesCount + headerLength)
                        startAddressBufferEnd = memBlocksRead * messageBytesCount + headerLength;
                    // The 256-byte window is pulled back so it ends before bufferEOM: with
                    // bufferEOM 8192, a failure at 8064 gives 8192 - 257 = 7935.
                    if (startAddressBufferEnd + startBufferLength > bufferEOM)
                    {
                        // With less than 257 bytes logged, the window starts at 0 and shrinks to
                        // bufferEOM - 1 bytes.
                        if (bufferEOM < startBufferLength + 1)
                        {
                            startAddressBufferEnd = 0;
                            startBufferLength = bufferEOM - 1;
                        }
                        else
                            startAddressBufferEnd = bufferEOM - (startBufferLength + 1);
                    }
                    allrepeatedCRC_isOK.Add(false);
                    repeatFlag = false;
                }
                else //books sections of the buffer that have matching checksums.
                {
                    // Readings of a matching pass keep their attributes unchanged.
                    allrepeatedCRC_isOK.Add(true);
                    repeatFlag = true;
                }

                //turning back the time for the CRC_NOTVALIDATED readings
                foreach (DraveFen.SDK.DraveFenIO.SensorReading s in readingsArray)
                    if (!repeatFlag)
                        s.ReadingAttributes[0] |= DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.NOTVALIDATED;

                // Passes are appended in memory order; a wrapped log is reordered after the loop.
                allSensorReadings.AddRange(readingsArray);

                // A shortened pass moves by its own rule; otherwise the pointer steps to the next
                // page start.
                if (advanceByLength || advancePastLength || jumpToStart || jumpPastWrap)
                {
                    //calculate the next memBlockAddress, if the readings have been made for prestart or normal
                    if (advanceByLength)
                        memBlocksRead += readMemBlocksLength;
                    // The extra slot steps over the page-end checksum slot: 150 + 97 + 1 = 248,
                    // the start of the next page.
                    if (advancePastLength)
                        memBlocksRead += readMemBlocksLength + 0x01;
                    // Continues at StartPointer, which is inside the page just read.
                    if (jumpToStart)
                        memBlocksRead = StartPointer;
                    if (jumpPastWrap)
                    {
                        // Steps over the rest of this page and its checksum slot, with the shorter
                        // count for the first page.
                        if (memBlocksRead <= memBlocksPerMaxLogInterval)
                            memBlocksRead = wrappedStartBlockAdr + memBlocksPerMaxLogInterval + 0x01;
                        else
                            memBlocksRead = wrappedStartBlockAdr + readingsPerMemBlock + 0x01;
                    }
                    // All four movement flags are cleared so the next pass starts with none set.
                    advanceByLength = advancePastLength = jumpToStart = jumpPastWrap = false;
                }
                // increment read pointer for the next read
                else if (memBlocksRead == 0)
                {
                    // 0 + 119 + 1 = 120, whose address 16 + 240 = 256 starts the second page.
                    memBlocksRead += memBlocksPerMaxLogInterval + 0x01;
                }
                // Sequential Read continues 
                else
                {
                    // 120 + 127 + 1 = 248 moves the address by exactly one 256-byte page.
                    memBlocksRead += readingsPerMemBlock + 0x01;
                }

            }//while 

            // Incorrectly read portion of the buffer - try to do a duplicate read
            if (startAddressBufferEnd != 0 && !handle.HasFile)
            {
                // The re-read is done once, while ReadRepeat is still false; data loaded from a
                // file is never re-read.
                if (!ReadRepeat)
                {
                    // The cached bytes of the failed window are compared with a fresh read of the
                    // same range from the device.
                    List<byte> dataChunk = ExtendedRawData.GetRange(Convert.ToInt32(startAddressBufferEnd), Convert.ToInt32(startBufferLength));
                    List<byte> compareChunk = device.ReadMemory(Convert.ToUInt32(startAddressBufferEnd), Convert.ToUInt32(startBufferLength), RegisterIndex.Register4, 17, 2);
                    // Reads of different lengths leave ReadRepeat unchanged.
                    if (compareChunk.Count == dataChunk.Count)
                    {
                        for (int i = 0; i < dataChunk.Count; i++)
                        {
                            if (dataChunk[i] != compareChunk[i])
                            {
                                // One differing byte is enough to set ReadRepeat; nothing is
                                // decoded again in this method.
                                ReadRepeat = true;
                                break;
                            }
                        }
                    }
                }
            }

            //Anomolies from memory wrapped preset reading
            if (bufferWrapped && WritePointer != 0)
            {
                //preset logging shifts the readings for 1 step
                UInt32 discarded = WritePointer - (WritePointer + headerLength / messageBytesCount) / (readingsPerMemBlock + 1);
                // Turns the stop slot index into a reading count by subtracting the checksum slots
                // passed: with 127 readings per page and 8 header slots, WritePointer 500 gives
                // 500 - 508 / 128 = 497.
                DraveFen.SDK.DraveFenIO.SensorReading[] shiftedReadings = new DraveFen.SDK.DraveFenIO.SensorReading[allSensorReadings.Count - discarded];
                DraveFen.SDK.DraveFenIO.SensorReading[] copyReadings = new DraveFen.SDK.DraveFenIO.SensorReading[discarded];
                // Readings from that count onward are moved to the front and the first ones to the
                // back, so a wrapped log runs from oldest to newest.
                allSensorReadings.CopyTo(Convert.ToInt32(discarded), shiftedReadings, 0, Convert.ToInt32(allSensorReadings.Count - discarded));
                allSensorReadings.CopyTo(0, copyReadings, 0, Convert.ToInt32(discarded));
                allSensorReadings.Clear();
                allSensorReadings.AddRange(shiftedReadings);
                allSensorReadings.AddRange(copyReadings);
            }
            //Adjust reading times
            if (allSensorReadings.Count > 0)
            {
                int readingCount;
                // The last reading keeps its timestamp and each earlier one moves back one more
                // interval, so the times step back evenly from the newest reading.
                for (readingCount = 0; readingCount != allSensorReadings.Count; readingCount++)
                {
                    int reverseReadingCount = ((allSensorReadings.Count - 1) - readingCount);
                    // LogInterval is in milliseconds and is cut to whole seconds, so 1500 ms steps
                    // by 1 second; with 60000 ms the third reading from the end moves back 120
                    // seconds.
                    TimeSpan adjustBackTime = new TimeSpan(0, 0, Convert.ToInt32((productInfo.LogInterval / 1000)) * readingCount);
                    allSensorReadings[reverseReadingCount].TimeStamp -= adjustBackTime;
                }
            }
            //Add to log structure
            productInfo.Readings.AddRange(allSensorReadings);
            //update the number of readings captured.
            productInfo.NumReadingStructs = Convert.ToUInt32(allSensorReadings.Count);

            //only for debugging
            if (ReaderOptions.Instance.LogReadings)
            {
                // Debug output only, controlled by ReaderOptions.Instance.LogReadings.
                StringBuilder sb = new StringBuilder();
                // Labels and formats are looked up in the resource table.
                sb.Append(DeviceID.ToString() + ResourceStrings.GetString(3343) + productInfo.ChannelInfo + ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(3356) + ByteConverter.NewLine());
                // One line per pass with its checksum result, then one per reading with value,
                // time and attributes.
                for (int i = 0; i < allrepeatedCRC_isOK.Count; i++)
                    sb.Append(ResourceStrings.GetString(3387) + (i + 1) + ResourceStrings.GetString(3398) + allrepeatedCRC_isOK[i] + ByteConverter.NewLine());
                for (int i = 0; i < productInfo.Readings.Count; i++)
                {
                    sb.Append(ByteConverter.NewLine() + (i + 1).ToString(ResourceStrings.GetString(3435)) + ResourceStrings.GetString(3446) + string.Format(ResourceStrings.GetString(3453), productInfo.Readings[i].Reading[0]));
                    sb.Append(ResourceStrings.GetString(3474) + productInfo.Readings[i].TimeStamp.ToString(ResourceStrings.GetString(3479)) + ResourceStrings.GetString(3514) + productInfo.Readings[i].ReadingAttributes[0].ToString());
                }
                ByteConverter.WriteLog(sb.ToString());
            }
            // SUCCESS is returned even when checksums failed; failures show up only as
            // NOTVALIDATED readings and ReadRepeat.
            return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
        }

        /// <summary>
        /// Reads bytes 0 to 56 of device memory as two reads of 32 and 25 bytes and returns true
        /// only when at least 57 bytes are in DataBuffer.
        /// </summary>
        internal override bool BuildOutputBuffer(SerialDeviceBase device, FirmwareProfile firmware, bool retry = false)
        {
            // The first attempt appends to whatever DataBuffer already holds; only the retry
            // clears it first.
            DataBuffer.AddRange(device.ReadMemory(0, 32, RegisterIndex.Register3, 17, 0x02));
            DataBuffer.AddRange(device.ReadMemory(32, 25, RegisterIndex.Register3, 17, 0x02));

            if (DataBuffer.Count < 57)
            {
                // After a short read the code waits two seconds and tries once more; a second
                // short read returns false.
                System.Threading.Thread.Sleep(2000);
                DataBuffer.Clear();
                DataBuffer.AddRange(device.ReadMemory(0, 32, RegisterIndex.Register3, 17, 0x02));
                DataBuffer.AddRange(device.ReadMemory(32, 25, RegisterIndex.Register3, 17, 0x02));
            }

            if (DataBuffer.Count < 57)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Same three start methods that ApplyProductInfo puts in StartMethodSupported.
        /// </summary>
        internal override DraveFen.SDK.DraveFenIO.START_METHOD GetStartMethod()
        {
            return (DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON | DraveFen.SDK.DraveFenIO.START_METHOD.DATE_TIME | DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON_SLEEP);
        }

        /// <summary>
        /// Register numbers 0, 1 and 2 are valid; the byte type rules out negatives.
        /// </summary>
        internal override bool IsValidRegister(byte register)
        {
            return (register <= 2);
        }

        protected override bool CanConfigure(FirmwareProfile firmware)
        {
            return true;
        }

        /// <summary>
        /// Returns the bytes from ReadingsConfigRegister up to, but not including,
        /// DeviceTimeRegister, where Connect stores ComputeChecksum's result; usePending selects
        /// PendingData instead of RawData.
        /// </summary>
        internal override List<byte> ReadResponse(FirmwareProfile firmware, bool usePending = false)
        {
            List<byte> checksumBuffer = new List<byte>();
            UInt32 loopOffset = firmware.ReadingsConfigRegister[0];
            UInt32 loopLength = firmware.DeviceTimeRegister[0] - firmware.ReadingsConfigRegister[0];
            checksumBuffer.AddRange(GetByteRange(loopOffset, loopLength, usePending ? PendingData : RawData));
            return checksumBuffer;
        }

        /// <summary>
        /// Splits the logged slots into prestart and started readings from WritePointer,
        /// StartPointer, the status byte and the LTStatus flags, then sets NumOfReadings to their
        /// sum.
        /// </summary>
        internal override void UpdateReadingCount(FirmwareProfile firmware, ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
        {
            // WritePointer is capped at EndIndex, which ReadConfigFromMemory already caps at
            // MaxBuffer.
            if (WritePointer > EndIndex)
                WritePointer = EndIndex;

            UInt32 sensorChannelsStructSize = firmware.ReadingLayout[1];
            UInt32 readingsPerMemBlock = Convert.ToUInt32((256 - sensorChannelsStructSize) / sensorChannelsStructSize);
            // Unlike DecodeReadings, this count includes the checksum slot: with 2-byte slots, 256
            // / 2 = 128 slots per page.
            UInt32 memBlocksPerMaxLogInterval = Convert.ToUInt32(256 / sensorChannelsStructSize);

            // Number of pages touched by EndIndex slots, rounded up, which is the number of
            // checksum slots to subtract: 3937 / 128 = 30 remainder 97, so 31, leaving 3937 - 31 =
            // 3906 readings.
            UInt32 numOfReadings = (EndIndex / memBlocksPerMaxLogInterval);
            //add +1 to round up if modulo isn't 0
            if ((EndIndex % memBlocksPerMaxLogInterval) > 0)
                numOfReadings++;

            // Slot positions counted from the start of memory, header slots included; the
            // remainder by 128 is the position within a page.
            UInt32 stopBlock = (WritePointer + (firmware.ReadingLayout[0] / sensorChannelsStructSize));
            UInt32 startBlock = (StartPointer + (firmware.ReadingLayout[0] / sensorChannelsStructSize));
            // The status byte is taken from DataBuffer, the header read from the device.
            ResponseCode status = (ResponseCode)Convert.ToInt32(DataBuffer[Convert.ToInt32(firmware.StatusRegister[0])]);

            // A Pending or Rejected status means prestart: every logged reading is counted as
            // prestart and StartPointer is reset to 0.
            if (status == ResponseCode.Pending || status == ResponseCode.Rejected)
            {
                if (LTStatus.HasFlag(StatusFlags.Connected))
                {
                    // When the stop slot is not at a page boundary, the slots left unused on its
                    // page are subtracted: stopBlock 300 gives 300 % 128 = 44, so 128 - 1 - 44 =
                    // 83 fewer.
                    if ((WritePointer == 0) || ((stopBlock % memBlocksPerMaxLogInterval) == 0))
                        productInfo.NumPrestartReadings = EndIndex - numOfReadings;
                    else
                        productInfo.NumPrestartReadings = EndIndex - numOfReadings -
                        (memBlocksPerMaxLogInterval - 1 - (stopBlock % memBlocksPerMaxLogInterval));
                }
                else
                {
                    // Unwrapped count: stop slot minus the checksum slots before it, e.g.
                    // WritePointer 300 with 8 header slots gives 300 - 308 / 128 = 298.
                    productInfo.NumPrestartReadings = WritePointer - (stopBlock / memBlocksPerMaxLogInterval);
                }
                //assume log started
                StartPointer = 0;
                productInfo.NumStartedReadings = 0;
            }
            else if (StartPointer == 0 && !LTStatus.HasFlag(StatusFlags.Connected))
            {
                // Locked counts the whole memory as started readings, as for a wrapped main log.
                if (LTStatus.HasFlag(StatusFlags.Locked))
                {
                    if ((WritePointer == 0) || ((stopBlock % memBlocksPerMaxLogInterval) == 0))
                        productInfo.NumStartedReadings = EndIndex - numOfReadings;
                    else
                        productInfo.NumStartedReadings = EndIndex - numOfReadings -
                        (memBlocksPerMaxLogInterval - 1 - (stopBlock % memBlocksPerMaxLogInterval));
                }
                else
                {
                    productInfo.NumStartedReadings = WritePointer - (stopBlock / memBlocksPerMaxLogInterval);
                }
                productInfo.NumPrestartReadings = 0;
            }
            else if (StartPointer == 0)
            {
                // StartPointer 0 while Connected.
                if (LTStatus.HasFlag(StatusFlags.Locked)) /* log started */
                {
                    if ((WritePointer == 0) || ((stopBlock % memBlocksPerMaxLogInterval) == 0))
                        productInfo.NumStartedReadings = EndIndex - numOfReadings;
                    else
                        productInfo.NumStartedReadings = EndIndex - numOfReadings -
                          (memBlocksPerMaxLogInterval - 1 - (stopBlock % memBlocksPerMaxLogInterval));
                    productInfo.NumPrestartReadings = 0;
                }
                else
                {
                    // NumOfReadings set here only feeds NumStartedReadings; the final sum below
                    // overwrites it.
                    productInfo.NumOfReadings = WritePointer - (stopBlock / memBlocksPerMaxLogInterval);
                    productInfo.NumPrestartReadings = EndIndex - numOfReadings - ((stopBlock / memBlocksPerMaxLogInterval) + 1) * readingsPerMemBlock;
                    productInfo.NumStartedReadings = productInfo.NumOfReadings;
                }
            }
            else /* log wrapped */
            {
                if (LTStatus.HasFlag(StatusFlags.Locked)) /* log started */
                {
                    // Same page-boundary rule as above, but a WritePointer of 0 is not special
                    // here.
                    if ((stopBlock % memBlocksPerMaxLogInterval) == 0)
                        productInfo.NumStartedReadings = EndIndex - numOfReadings;
                    else
                        productInfo.NumStartedReadings = EndIndex - numOfReadings -
                               (memBlocksPerMaxLogInterval - 1 - (stopBlock % memBlocksPerMaxLogInterval));

                    productInfo.NumPrestartReadings = 0;

                }
                else if (WritePointer == StartPointer) // start pointer is nowhere in the buffer. Memory in the device not contain prestart readings.
                {
                    // Equal pointers mean memory holds no prestart readings, so everything counts
                    // as started.
                    productInfo.NumStartedReadings = EndIndex - numOfReadings -
                           (memBlocksPerMaxLogInterval - 1 - (stopBlock % memBlocksPerMaxLogInterval));
                    productInfo.NumPrestartReadings = 0;
                }
                else if (LTStatus.HasFlag(StatusFlags.Connected) || WritePointer < StartPointer)
                {
                    //detect log add
                    if ((stopBlock % memBlocksPerMaxLogInterval) > 0)
                    {
                        productInfo.NumOfReadings = EndIndex - numOfReadings - (memBlocksPerMaxLogInterval - 1 - (stopBlock % memBlocksPerMaxLogInterval));
                        //prestart log has no readings and throws off this calc -> use log datablock start add to estimate the maximum number of readings
                        if (((stopBlock / memBlocksPerMaxLogInterval) == (startBlock / memBlocksPerMaxLogInterval)) && (WritePointer < StartPointer))
                            productInfo.NumOfReadings += (memBlocksPerMaxLogInterval - (startBlock % memBlocksPerMaxLogInterval));
                    }
                    else
                        productInfo.NumOfReadings = EndIndex - numOfReadings;
                    //detect log descript is clear from prestart
                    if (WritePointer < StartPointer)
                    {
                        // roundUpStopBlock is WritePointer moved up to the next page boundary;
                        // prestart readings are those from there to StartPointer, minus the
                        // checksum slots in between, or none if that boundary passes StartPointer.
                        UInt32 roundUpStopBlock = (WritePointer + (memBlocksPerMaxLogInterval - (stopBlock % memBlocksPerMaxLogInterval)));
                        productInfo.NumPrestartReadings = StartPointer - roundUpStopBlock - ((startBlock - roundUpStopBlock) / memBlocksPerMaxLogInterval);
                        if (roundUpStopBlock > StartPointer)
                            productInfo.NumPrestartReadings = 0;
                        productInfo.NumStartedReadings = productInfo.NumOfReadings - productInfo.NumPrestartReadings;
                    }
                    else
                    {
                        // Start after stop: started readings lie between StartPointer and
                        // WritePointer, less the checksum slots from the start page boundary on.
                        UInt32 roundDownStartBlock = (startBlock - (startBlock % memBlocksPerMaxLogInterval));
                        productInfo.NumStartedReadings = WritePointer - StartPointer - ((stopBlock - roundDownStartBlock) / memBlocksPerMaxLogInterval);
                        productInfo.NumPrestartReadings = productInfo.NumOfReadings - productInfo.NumStartedReadings;
                    }
                }
                else
                {
                    // Neither Locked nor Connected and stop after start: both counts come straight
                    // from the pointers, less the checksum slots before each.
                    productInfo.NumOfReadings = WritePointer - (stopBlock / memBlocksPerMaxLogInterval);
                    productInfo.NumPrestartReadings = StartPointer - (startBlock / memBlocksPerMaxLogInterval);
                    productInfo.NumStartedReadings = productInfo.NumOfReadings - productInfo.NumPrestartReadings;
                }
            }

            // The Connected and Locked status bits are reported to the caller as wrapped prestart
            // and wrapped main log.
            if (LTStatus.HasFlag(StatusFlags.Connected))
                productInfo.ReadingsFlag |= DraveFen.SDK.DraveFenIO.READING_FLAGS.WRAPPED_PRESTART_LOG;
            if (LTStatus.HasFlag(StatusFlags.Locked))
                productInfo.ReadingsFlag |= DraveFen.SDK.DraveFenIO.READING_FLAGS.WRAPPED_MAIN_LOG;

            // Replaces any NumOfReadings set in the branches above.
            productInfo.NumOfReadings = productInfo.NumPrestartReadings + productInfo.NumStartedReadings;

            ApplyProductInfo(firmware, ref productInfo);
        }

        /// <summary>
        /// Overwrites model, version, reading limits, lease control and start methods in
        /// productInfo with this product's fixed values; version text comes from the resource
        /// table.
        /// </summary>
        protected override void ApplyProductInfo(ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
        {
            RevisionMajor = 0;

            productInfo.DeviceModel = DeviceModel;
            productInfo.Version = ResourceStrings.GetString(3583);
            // Both counts equal MaxBuffer, so NumReadingsConfig is nonzero afterwards and Connect
            // takes its first reading-count branch unless the value changes in between.
            productInfo.NumReadingsConfig = 3937;
            productInfo.MaxReadings = 3937;

            productInfo.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LEASE_CONTROL;
            productInfo.StartMethodSupported = (DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON | DraveFen.SDK.DraveFenIO.START_METHOD.DATE_TIME | DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON_SLEEP);
        }

        /// <summary>
        /// Builds the data-flag byte from the requested settings, the device's current flags and
        /// ReaderOptions, stages it with the DA control bytes, and writes user info.
        /// </summary>
        internal override void WriteConfiguration(FirmwareProfile firmware, DraveFen.SDK.DraveFenIO.ProductInfo productInfo, DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
        {
            // A DA control register address of 0 means the byte is not written; the first and
            // second ToBytes bytes go to the low and high registers.
            byte[] settingsArr = ByteConverter.ToBytes((UInt32)productInfo.DAControl, false);
            if (firmware.DAControlLowRegister[0] != 0)
                SetByte(firmware.DAControlLowRegister[0], settingsArr[0]);
            if (firmware.DAControlHighRegister[0] != 0)
                SetByte(firmware.DAControlHighRegister[0], settingsArr[1]);

            // TIMEZONE_SET is always included.
            DraveFen.SDK.DraveFenIO.DATA_FLAGS dataFlag = DraveFen.SDK.DraveFenIO.DATA_FLAGS.TIMEZONE_SET;
            if (TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now))
                dataFlag = dataFlag | DraveFen.SDK.DraveFenIO.DATA_FLAGS.TIMEZONE_DAYLIGHT;

            if (productInfo.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.DOWNLOAD_STOP))
                dataFlag = dataFlag | DraveFen.SDK.DraveFenIO.DATA_FLAGS.DOWNLOAD_STOP;

            // With AllowRestricted the requested lock setting is used; otherwise the device's
            // current product keeps its lock state.
            if (ReaderOptions.Instance.AllowRestricted)
            {
                if (productInfo.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_LOCKED))
                    dataFlag = dataFlag | DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_LOCKED;
            }
            else
            {
                if (handle.Product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_LOCKED))
                    dataFlag = dataFlag | DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_LOCKED;
            }

            // Password config and download follow the request unless the device is already locked
            // and AllowRestricted is off, in which case the current product's settings are kept.
            if ((!(DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_LOCKED))) || (ReaderOptions.Instance.AllowRestricted))
            {
                if (productInfo.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_ENABLED))
                    dataFlag = dataFlag | DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_CONFIG;
            }
            else
            {
                if (handle.Product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_ENABLED))
                    dataFlag = dataFlag | DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_CONFIG;
            }

            if ((!(DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_LOCKED))) || (ReaderOptions.Instance.AllowRestricted))
            {
                if (productInfo.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_DOWNLOAD))
                    dataFlag = dataFlag | DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_DOWNLOAD;
            }
            else
            {
                if (handle.Product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_DOWNLOAD))
                    dataFlag = dataFlag | DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_DOWNLOAD;
            }

            // LEASED_TRIPS is only carried over from the current DataFlags, which ParseResponse
            // always sets for this product.
            if (DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.LEASED_TRIPS))
                dataFlag = dataFlag | DraveFen.SDK.DraveFenIO.DATA_FLAGS.LEASED_TRIPS;

            // User info is written with the final lock state, which may differ from the request.
            WriteUserInfo(firmware, productInfo, handle, dataFlag.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_LOCKED));

            //write dataFlags
            if (firmware.DataFlagsRegister[0] != 0)
                SetByte(firmware.DataFlagsRegister[0], ByteConverter.ToBytes((UInt32)dataFlag, false)[1]);
        }

        /// <summary>
        /// Loads pointers and counts from two sources: stop pointer, readings written and start
        /// pointer from the DataBuffer header, reading total and end index from RawData, each with
        /// its bytes reversed before conversion.
        /// </summary>
        internal override void ReadConfigFromMemory(FirmwareProfile firmware)
        {
            WritePointer = ByteConverter.ToUInt32(ByteConverter.ReverseArray(GetByteRange(firmware.StopPointerRegister[0],
                                                                   firmware.StopPointerRegister[1], DataBuffer)));
            ReadingsTotal = ByteConverter.ToUInt32(ByteConverter.ReverseArray(GetByteRange(firmware.ReadingsConfigRegister[0],
                                                                    firmware.ReadingsConfigRegister[1], RawData)));
            EndIndex = ByteConverter.ToUInt32(ByteConverter.ReverseArray(GetByteRange(firmware.EndIndexRegister[0],
                                                                   firmware.EndIndexRegister[1], RawData)));
            ReadingsWritten = ByteConverter.ToUInt32(ByteConverter.ReverseArray(GetByteRange(firmware.ReadingsWrittenRegister[0],
                                                                   firmware.ReadingsWrittenRegister[1], DataBuffer)));
            StartPointer = ByteConverter.ToUInt32(ByteConverter.ReverseArray(GetByteRange(firmware.StartPointerRegister[0],
                                                                   firmware.StartPointerRegister[1], DataBuffer)));

            // EndIndex never exceeds MaxBuffer, 3937 slots.
            if (EndIndex > MaxBuffer)
                EndIndex = MaxBuffer;
        }

        /// <summary>
        /// Clamps the requested alert delays and thresholds, then stages controls, delays, Celsius
        /// thresholds scaled by 80 and calibrated raw thresholds; the fixed indices 0 to 3 below
        /// need at least four entries in each array.
        /// </summary>
        protected override void OnConfigure(FirmwareProfile firmware, DraveFen.SDK.DraveFenIO.ProductInfo productInfo, DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
        {
            //Firmware restricts the maximum values for duration and threshholds depending on the sensor.
            //Do not allow any value above FW specified maximum for a given device.

            for (int i = 0; i < productInfo.AlertControl.Length; i++)
            {
                // Delays are limited to one byte and thresholds to the sensor range converted to
                // the selected scale. When clamped, a threshold is set to that converted limit.
                if (productInfo.AlertDelay[i] > 0xff)
                    productInfo.AlertDelay[i] = 0xff;

                // Limits are converted from Celsius to SelectedScale before the comparison, so
                // thresholds are clamped in the user's scale.
                if (productInfo.AlertThreshold[i] > SensorMath.ConvertTemperature((int)(UpperTempLimit), DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3))
                    productInfo.AlertThreshold[i] = SensorMath.ConvertTemperature((int)(UpperTempLimit), DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3);
                if (productInfo.AlertThreshold[i] < SensorMath.ConvertTemperature((int)(LowerTempLimit), DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3))
                    productInfo.AlertThreshold[i] = SensorMath.ConvertTemperature((int)(LowerTempLimit), DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3);
            }

            // Configuration of Alert
            SetByte(firmware.AlertControl1Register[0], (byte)productInfo.AlertControl[0]);
            SetByte(firmware.AlertControl2Register[0], (byte)productInfo.AlertControl[1]);
            SetByte(firmware.AlertControl3Register[0], (byte)productInfo.AlertControl[2]);
            SetByte(firmware.AlertControl4Register[0], (byte)productInfo.AlertControl[3]);
            SetByte(firmware.AlertDelay1Register[0], (byte)productInfo.AlertDelay[0]);
            SetByte(firmware.AlertDelay2Register[0], (byte)productInfo.AlertDelay[1]);
            SetByte(firmware.AlertDelay3Register[0], (byte)productInfo.AlertDelay[2]);
            SetByte(firmware.AlertDelay4Register[0], (byte)productInfo.AlertDelay[3]);

            //////////////////////////////////////////////
            //Thershold placement
            //////////////////////////////////////////////
            UInt16 ciData;
            // The threshold is converted to Celsius, multiplied by 80 and truncated to 16 bits:
            // 25.51 °C gives 2040.8, stored as 2040, and -10 °C gives -800.
            ciData = ByteConverter.ToUnsignedInt16((Int16)(SensorMath.ConvertTemperature(productInfo.AlertThreshold[0], SelectedScale, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, 3) * 80.0));
            SetBytes(firmware.AlertThreshold1Register[0], ByteConverter.ReverseArray(ByteConverter.ToBytes(ciData, false)));

            ciData = ByteConverter.ToUnsignedInt16((Int16)(SensorMath.ConvertTemperature(productInfo.AlertThreshold[1], SelectedScale, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, 3) * 80.0));
            SetBytes(firmware.AlertThreshold2Register[0], ByteConverter.ReverseArray(ByteConverter.ToBytes(ciData, false)));

            ciData = ByteConverter.ToUnsignedInt16((Int16)(SensorMath.ConvertTemperature(productInfo.AlertThreshold[2], SelectedScale, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, 3) * 80.0));
            SetBytes(firmware.AlertThreshold3Register[0], ByteConverter.ReverseArray(ByteConverter.ToBytes(ciData, false)));

            ciData = ByteConverter.ToUnsignedInt16((Int16)(SensorMath.ConvertTemperature(productInfo.AlertThreshold[3], SelectedScale, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, 3) * 80.0));
            SetBytes(firmware.AlertThreshold4Register[0], ByteConverter.ReverseArray(ByteConverter.ToBytes(ciData, false)));


            /////////////////////////////////////
            //Alert Threhsold human scale
            ////////////////////////////////////
            SetBytes(firmware.AlertRaw1Register[0], ByteConverter.ReverseArray(
                            ByteConverter.ToBytes(CalibrationSets[0].ToRawValue(productInfo.AlertThreshold[0], productInfo.Sensors[0].MeasurementUnits), false)));
            SetBytes(firmware.AlertRaw2Register[0], ByteConverter.ReverseArray(
                            ByteConverter.ToBytes(CalibrationSets[0].ToRawValue(productInfo.AlertThreshold[1], productInfo.Sensors[0].MeasurementUnits), false)));
            SetBytes(firmware.AlertRaw3Register[0], ByteConverter.ReverseArray(
                            ByteConverter.ToBytes(CalibrationSets[0].ToRawValue(productInfo.AlertThreshold[2], productInfo.Sensors[0].MeasurementUnits), false)));
            SetBytes(firmware.AlertRaw4Register[0], ByteConverter.ReverseArray(
                            ByteConverter.ToBytes(CalibrationSets[0].ToRawValue(productInfo.AlertThreshold[3], productInfo.Sensors[0].MeasurementUnits), false)));

            // Calibration is applied after all alert bytes are staged.
            ApplyCalibration(firmware, productInfo, false);
        }

        /// <summary>
        /// Sends a one-byte burst command at the status register, then writes stopResponse[0] back
        /// to that address, 0 unless WriteCommand changed the list; a failed command skips the
        /// write.
        /// </summary>
        internal override DraveFen.SDK.DraveFenIO.ERROR_CODES ReadDeviceStatus(SerialDeviceBase device, FirmwareProfile firmware)
        {
            List<byte> stopResponse = new List<byte>() { 0 };
            ErrorCode = device.WriteCommand(firmware.StatusRegister[0], stopResponse, ReadMode.Burst, 0x02);
            if (ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS) return ErrorCode;
            ErrorCode = WriteByteAt(device, stopResponse[0], firmware.StatusRegister[0]);
            return ErrorCode;
        }

        /// <summary>
        /// Sends a single continuous-mode command at the StopCommandRegister address with an empty
        /// list; force does not change what is sent.
        /// </summary>
        internal override DraveFen.SDK.DraveFenIO.ERROR_CODES StopLogging(SerialDeviceBase device, FirmwareProfile firmware, bool force = false)
        {
            List<byte> pauseResponse = new List<byte>(6);
            ErrorCode = device.WriteCommand(firmware.StopCommandRegister[0], pauseResponse, ReadMode.Continuous, 0x02);
            return ErrorCode;
        }

        /// <summary>
        /// Reverses OnConfigure: controls and delays are read as bytes, thresholds as 16-bit two's
        /// complement divided by 80, then converted from Celsius to SelectedScale and clamped to
        /// the sensor limits.
        /// </summary>
        protected override void LoadAlertSettings(FirmwareProfile firmware, ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
        {
            productInfo.AlertControl[0] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(firmware.AlertControl1Register[0])];
            productInfo.AlertControl[1] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(firmware.AlertControl2Register[0])];
            productInfo.AlertControl[2] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(firmware.AlertControl3Register[0])];
            productInfo.AlertControl[3] = (DraveFen.SDK.DraveFenIO.ALERT_CONTROL)RawData[Convert.ToInt32(firmware.AlertControl4Register[0])];
            productInfo.AlertDelay[0] = RawData[Convert.ToInt32(firmware.AlertDelay1Register[0])];
            productInfo.AlertDelay[1] = RawData[Convert.ToInt32(firmware.AlertDelay2Register[0])];
            productInfo.AlertDelay[2] = RawData[Convert.ToInt32(firmware.AlertDelay3Register[0])];
            productInfo.AlertDelay[3] = RawData[Convert.ToInt32(firmware.AlertDelay4Register[0])];

            // Example: stored 0xFCE0 decodes to -800, which gives -10.0 °C.
            productInfo.AlertThreshold[0] = (SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToUInt32(ByteConverter.ReverseArray(GetByteRange(firmware.AlertThreshold1Register[0], firmware.AlertThreshold1Register[1], RawData)))))) / 80.0;
            productInfo.AlertThreshold[1] = (SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToUInt32(ByteConverter.ReverseArray(GetByteRange(firmware.AlertThreshold2Register[0], firmware.AlertThreshold2Register[1], RawData)))))) / 80.0;
            productInfo.AlertThreshold[2] = (SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToUInt32(ByteConverter.ReverseArray(GetByteRange(firmware.AlertThreshold3Register[0], firmware.AlertThreshold3Register[1], RawData)))))) / 80.0;
            productInfo.AlertThreshold[3] = (SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.ToUInt32(ByteConverter.ReverseArray(GetByteRange(firmware.AlertThreshold4Register[0], firmware.AlertThreshold4Register[1], RawData)))))) / 80.0;

            // Thresholds stay in Celsius when that is the selected scale.
            if (SelectedScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS)
            {
                productInfo.AlertThreshold[0] = SensorMath.ConvertTemperature(productInfo.AlertThreshold[0], DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3);
                productInfo.AlertThreshold[1] = SensorMath.ConvertTemperature(productInfo.AlertThreshold[1], DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3);
                productInfo.AlertThreshold[2] = SensorMath.ConvertTemperature(productInfo.AlertThreshold[2], DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3);
                productInfo.AlertThreshold[3] = SensorMath.ConvertTemperature(productInfo.AlertThreshold[3], DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3);
            }

            for (int i = 0; i < productInfo.AlertControl.Length; i++)
            {
                if (productInfo.AlertDelay[i] > 0xff)
                    productInfo.AlertDelay[i] = 0xff;

                if (productInfo.AlertThreshold[i] > SensorMath.ConvertTemperature((int)(UpperTempLimit), DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3))
                    productInfo.AlertThreshold[i] = SensorMath.ConvertTemperature((int)(UpperTempLimit), DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3);
                if (productInfo.AlertThreshold[i] < SensorMath.ConvertTemperature((int)(LowerTempLimit), DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3))
                    productInfo.AlertThreshold[i] = SensorMath.ConvertTemperature((int)(LowerTempLimit), DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, SelectedScale, 3);
            }
        }

        protected override DraveFen.SDK.DraveFenIO.ERROR_CODES ParseResponse(FirmwareProfile firmware, ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo, List<byte> buffer)
        {
            // Sets LEASED_TRIPS on every parse, which WriteConfiguration then copies into the
            // flags it writes.
            DataFlags = DataFlags | DraveFen.SDK.DraveFenIO.DATA_FLAGS.LEASED_TRIPS; //usric device does not update this on its own
            // BatteryVoltage receives the header ratio from CalculateBatteryCapacity.
            productInfo.BatteryVoltage = CalculateBatteryCapacity(firmware);
            productInfo.Battery = GetStatusCode(firmware, productInfo);
            productInfo.DaysRemainLife = EstimateBatteryLevel(firmware, productInfo);
            // ExtraFlags is replaced here, so lease flags from an earlier parse do not carry over.
            productInfo.ExtraFlags = DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.FIXED_CELL;

            if (!ChannelInfoVerified)
            {
                //SR devices allow lease with just one trip
                productInfo.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LEASE_CONTROL;
                // Lease expiry is checked only when both the start count and the configured
                // maximum are nonzero and the maximum has been reached.
                if (productInfo.NumberOfStarts != 0)
                {
                    if (productInfo.MaxStartsConfig != 0)
                    {
                        if (productInfo.NumberOfStarts >= productInfo.MaxStartsConfig)
                        {
                            // A zero lease register sets only the analyzer flag; any nonzero value
                            // sets the preset flag too.
                            if (ByteConverter.ToUInt32(GetByteRange(firmware.LeaseRegister[0], firmware.LeaseRegister[1], RawData)) == 0)
                                productInfo.ExtraFlags |= DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.LEASE_EXPIRED_ANALYZER;
                            else
                                productInfo.ExtraFlags |= DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.LEASE_EXPIRED_ANALYZER | DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.LEASE_EXPIRED_PRESET;
                        }
                    }
                }
            }

            //////////////////////////////////////////////////
            //Device Status & Flags
            /////////////////////////////////////////////////
            DraveFen.SDK.DraveFenIO.ERROR_CODES retCode = ValidateCalibration(firmware);
            LoadAlertSettings(firmware, ref productInfo);
            ConfigureSensor(firmware, ref productInfo, 0);

            // When ChannelInfo equals a text from the resource table, the serial number is used
            // instead.
            if (productInfo.ChannelInfo == ResourceStrings.GetString(3322)) productInfo.ChannelInfo = productInfo.SerialNumber;

            return retCode;

        }
    }
}
