/*
 * Fetches a logger's memory image and turns it into a filled-in ProductInfo. The image is
 * downloaded into RawData, or reused when the handle already has a file. ReadLogData first decides
 * how many bytes it needs and whether to talk to the device at all. It then reads the status
 * registers through DataBuffer, downloads the log in one request or in 40000-byte blocks, and
 * parses configuration, clock, start counts, flags and readings out of RawData and DataBuffer. The
 * ReadRepeat field carries state between calls: a failed first attempt sets it and returns
 * COMMS_ERROR so a caller can retry, and the retry then uses the block-wise path.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using DraveFen.SDK.DraveFenIO;
using FTD2XX_NET;

namespace Devices
{
    internal abstract partial class CalibrationReaderBase : DeviceBase
    {
        /// <summary>
        /// Returns the most relevant error code, not the first one met: a MEMORY_CHECKSUM_ERROR
        /// found early is kept only while later steps report success, and several later failures
        /// replace it. Parsing goes on after most non-fatal errors, so productInfo is usually
        /// filled even when the result is not SUCCESS. forceRead makes it download even when the
        /// cached RawData is long enough. useFullMemory only matters when GetUsableMemory was
        /// skipped or returned 0.
        /// </summary>
        internal virtual DraveFen.SDK.DraveFenIO.ERROR_CODES ReadLogData(FirmwareProfile profile, ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo, SerialDeviceBase device, DraveFen.SDK.DraveFenIO.DraveFenHandle handle, bool readLogs, bool keepRunning, bool forceRead = false, bool useFullMemory = false)
        {
            // Number of bytes the download must deliver. It also feeds the prestart wait limit,
            // the block count and the final short-read check.
            uint celeraLogSize = 0;
            DraveFen.SDK.DraveFenIO.ERROR_CODES result = DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
            // With a file attached, the device is never contacted and RawData is used exactly as
            // it already stands.
            if (!handle.HasFile)
            {
                if (readLogs)
                {
                    celeraLogSize = GetUsableMemory(profile, ref productInfo);
                }
                // A zero from GetUsableMemory, or readLogs being false, falls back to a size from
                // the profile. Firmware 9 to 11 use the radio log size, and other firmware use
                // LogSizeInfo[0] or the whole MemorySize.
                if (celeraLogSize == 0)
                {
                    if (FirmwareVersion > 8 && FirmwareVersion < 12)
                        celeraLogSize = profile.RadioLogSize[0];
                    else
                    {
                        if (!useFullMemory)
                            celeraLogSize = profile.LogSizeInfo[0];
                        else
                            celeraLogSize = MemorySize;
                    }
                }
                // A download happens when the status shows Error or Busy, when HeaderBytes[3] is
                // 1, when forced, or when the cached RawData is shorter than needed. Otherwise the
                // cached data is reused and dataReady stays false, which later decides whether
                // timestamps and clock offsets are recomputed or copied from the handle.
                if ((LTStatus.HasFlag(StatusFlags.Error) || LTStatus.HasFlag(StatusFlags.Busy) || HeaderBytes[3] == 1) || forceRead || (celeraLogSize > RawData.Count))
                {
                    // The failure handling below repeats at each comms failure in this method. The
                    // first failure sets ReadRepeat and returns COMMS_ERROR. A second failure,
                    // with ReadRepeat already set, clears handle.CommErrorPending instead.
                    if (!BuildOutputBuffer(device, profile, false))
                    {
                        if (ReadRepeat)
                            handle.CommErrorPending = false;
                        else
                            ReadRepeat = true;
                        return DraveFen.SDK.DraveFenIO.ERROR_CODES.COMMS_ERROR;
                    }
                    else
                    {
                        if (device.LastCommError != AlarmCode.None)
                        {
                            // A comm error reported after a successful build gets one more attempt
                            // after a 2-second pause. Only LastCommError decides the outcome; the
                            // second call's return value is not checked.
                            Thread.Sleep(2000);
                            BuildOutputBuffer(device, profile, false);
                        }
                        // RegRetrievalTime marks when the register snapshot was taken. It is
                        // stamped again if the prestart wait below rebuilds the buffer.
                        RegRetrievalTime = DateTime.Now;
                        if (device.LastCommError != AlarmCode.None)
                        {
                            handle.CommErrorPending = false;
                            AlarmCode commError = device.LastCommError;
                            // The alarm code's name and a resource text are put in front of any
                            // existing ErrorDetails, so repeated failures build up a chain of
                            // messages.
                            ErrorDetails = commError.ToString() + ResourceStrings.GetString(473) + ErrorDetails;
                            return DraveFen.SDK.DraveFenIO.ERROR_CODES.COMMS_ERROR;
                        }
                        // ControlFlags comes from a single byte of DataBuffer at the profile's
                        // control register offset. It is read before the firmware-specific steps
                        // because firmware 5 and firmware 3 start-method logic depend on it.
                        ControlFlags = (FrameFlags)DataBuffer[Convert.ToInt32(profile.ControlRegister[0])];
                        if (FirmwareVersion == 5)
                        {
                            if (!ControlFlags.HasFlag(FrameFlags.Broadcast))
                            {
                                // Runs when exactly one of the Read and Create access flags is
                                // set. The value 4 is written to the status register and the reply
                                // is parsed; either step failing aborts the whole read with its
                                // error code.
                                if (UStatus.HasFlag(AccessFlags.Read) != UStatus.HasFlag(AccessFlags.Create))
                                {
                                    result = WriteByteAt(device, 4, profile.StatusRegister[0]);
                                    if (result != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS)
                                        return result;
                                    result = ParseStatusReply(device);
                                    if (result != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS)
                                        return result;
                                }
                            }
                        }
                        if (FirmwareVersion == 2)
                        {
                            // On firmware 2, any access flag at all triggers the acknowledge and a
                            // status reparse.
                            if (UStatus != AccessFlags.None)
                            {
                                device.SendAck(profile.ControlRegister[0], 4, true);
                                result = ParseStatusReply(device);
                                if (result != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS)
                                    return result;
                            }
                        }
                        if (FirmwareVersion < 6)
                        {
                            if (LTStatus.HasFlag(StatusFlags.Ready) || LTStatus.HasFlag(StatusFlags.Busy) || LTStatus.HasFlag(StatusFlags.Error))
                            {
                                // While logging with a prestart active, the code may wait for the
                                // prestart to end before downloading. The limit is the log size /
                                // 4500 + 3 seconds, or / 2500 + 3 on a repeat. For example, 32768
                                // bytes gives 7 + 3 = 10, or 13 + 3 = 16 on a repeat, with integer
                                // division.
                                if (LTStatus.HasFlag(StatusFlags.Reserved) && readLogs)
                                {
                                    short prestartLimit = (short)(celeraLogSize / 4500 + 3);
                                    if (ReadRepeat)
                                        prestartLimit = (short)(celeraLogSize / 2500 + 3);
                                    byte[] endBytes = DataBuffer.GetRange(Convert.ToInt32(profile.PrestartEndRange[0]), Convert.ToInt32(profile.PrestartEndRange[1])).ToArray();
                                    ulong prestartEnd = ByteConverter.ToUInt32(endBytes);
                                    // The clock field is taken starting one byte into ClockRange
                                    // and one byte shorter than the full range used for LoggerDate
                                    // further down.
                                    byte[] clockBytes = DataBuffer.GetRange(Convert.ToInt32(profile.ClockRange[0] + 1), Convert.ToInt32(profile.ClockRange[1] - 1)).ToArray();
                                    uint clockValue = ByteConverter.ToUInt32(clockBytes);
                                    int clockSeconds = Convert.ToInt32(clockValue);
                                    // Seconds left until the prestart end, taken as prestart end
                                    // minus the device clock. Only a positive value under the
                                    // limit causes a wait.
                                    int celeraPrestartReadings = Convert.ToInt32((long)prestartEnd - clockSeconds);
                                    if (celeraPrestartReadings < prestartLimit && celeraPrestartReadings > 0)
                                    {
                                        // The wait adds 3 seconds of margin and converts to
                                        // milliseconds. For example, 5 seconds left gives (5 + 3)
                                        // * 1000 = 8000 ms. The device is then reconnected and the
                                        // registers are rebuilt, because the earlier snapshot is
                                        // stale after the wait.
                                        celeraPrestartReadings = (celeraPrestartReadings + 3) * 1000;
                                        Thread.Sleep(celeraPrestartReadings);
                                        device.Connect(handle.Interface, 2);
                                        if (!BuildOutputBuffer(device, profile, false))
                                        {
                                            if (ReadRepeat)
                                                handle.CommErrorPending = false;
                                            else
                                                ReadRepeat = true;
                                            return DraveFen.SDK.DraveFenIO.ERROR_CODES.COMMS_ERROR;
                                        }
                                        RegRetrievalTime = DateTime.Now;
                                    }
                                }
                            }
                        }
                        // dt1 is the start time for the optional download duration log below.
                        DateTime dt1 = DateTime.Now;
                        if (FirmwareVersion > 8 && FirmwareVersion < 12)
                        {
                            // Firmware 9 to 11 obtain the image through EncodeRequest instead of
                            // ReadRecords, and clear CommErrorPending afterwards.
                            RawData = EncodeRequest(device, Convert.ToInt32(celeraLogSize), profile);
                            handle.CommErrorPending = false;
                        }
                        else
                        {
                            if (readLogs && !keepRunning && (LTStatus.HasFlag(StatusFlags.Error) || LTStatus.HasFlag(StatusFlags.Busy))) handle.Channel.ReadData(1, 2);
                            if (!ReadRepeat && celeraLogSize <= ushort.MaxValue)
                            {
                                // The normal path reads everything in one request. The size is
                                // converted to UInt16, so a log size above 65535 uses the
                                // block-wise path instead.
                                RawData = device.ReadRecords(0, Convert.ToUInt16(celeraLogSize), handle, 2, 0, default(DraveFen.SDK.DraveFenIO.INTERFACE_SPEED), false);
                            }
                            else
                            {
                                RawData.Clear();
                                uint remaining = celeraLogSize;
                                // Block count is size / 40000 + 1. For example, 100000 bytes gives
                                // 3 blocks: 40000 at offset 0, 40000 at offset 40000, and 20000 at
                                // offset 80000. The block path clears RawData first, so a partial
                                // result is never mixed with the old cache.
                                for (ushort block = 0; block < (celeraLogSize / 40000 + 1); block++)
                                {
                                    if (block != 0)
                                    {
                                        // Before every block after the first, the loop polls
                                        // handle.Locked every 100 ms. After more than 100 polls
                                        // (about 10 s) it clears CommErrorPending on each further
                                        // poll, but it only leaves the loop once Locked becomes
                                        // false.
                                        int waitCount = 0;
                                        while (handle.Locked)
                                        {
                                            Thread.Sleep(100);
                                            waitCount++;
                                            if (waitCount > 100)
                                                handle.CommErrorPending = false;
                                        }
                                    }
                                    uint offset = block * 40000u;
                                    if (remaining > 40000)
                                    {
                                        RawData.AddRange(device.ReadRecords(offset, 40000, handle, 2, 0, device.RetryBaudRate, false));
                                        remaining -= 40000;
                                    }
                                    else
                                    {
                                        RawData.AddRange(device.ReadRecords(offset, (ushort)remaining, handle, 2, 0, device.RetryBaudRate, false));
                                    }
                                }
                            }
                        }
                        // dataReady signals that RawData now holds a fresh download. Timestamp,
                        // clock offset and signature-recheck logic below depend on it.
                        dataReady = true;
                        if (ReaderOptions.Instance.LogSyncRead)
                        {
                            // The log line records the device ID, firmware, revision, the elapsed
                            // milliseconds and the number of bytes received.
                            double elapsed = DateTime.Now.Subtract(dt1).TotalMilliseconds;
                            string duration = elapsed.ToString(ResourceStrings.GetString(6013)) + ResourceStrings.GetString(6016);
                            string message = ByteConverter.GetTimestamp() + ResourceStrings.GetString(6021) + DeviceID.ToString() + ResourceStrings.GetString(473) + FirmwareVersion.ToString() + ResourceStrings.GetString(240) + RevisionMajor.ToString() + RevisionMinor.ToString() + ResourceStrings.GetString(8297) + duration + ResourceStrings.GetString(8338) + RawData.Count.ToString();
                            ByteConverter.WriteLog(message);
                        }
                    }
                }
                else
                {
                    dataReady = false;
                }
                // A short download is treated like a comms failure, with the same ReadRepeat
                // handling. When no download happened this cannot fire, because the cached data
                // was already at least celeraLogSize long.
                if (RawData.Count < celeraLogSize)
                {
                    if (ReadRepeat)
                        handle.CommErrorPending = false;
                    else
                        ReadRepeat = true;
                    return DraveFen.SDK.DraveFenIO.ERROR_CODES.COMMS_ERROR;
                }
            }
            else
            {
                FromFile = true;
            }

            // From here on, file and device data are parsed the same way. LogBufferSize takes
            // EndIndex as it stands after ReadConfigFromMemory; EndIndex may be replaced further
            // down, but LogBufferSize keeps this value.
            ReadConfigFromMemory(profile);
            LogBufferSize = EndIndex;
            SelectedScale = handle.CurrentScale;
            // Fixed-offset single bytes of RawData give the format version, data flags and alert
            // control. FormatVersion is checked again at the very end against IsValidRegister.
            FormatVersion = RawData[Convert.ToInt32(profile.FormatVersionOffset[0])];
            MemorySource = ConnectionMode.Manual;
            DataFlags = (DraveFen.SDK.DraveFenIO.DATA_FLAGS)Convert.ToInt32(RawData[Convert.ToInt32(profile.DataFlagsOffset[0])]);
            AlertControl = (Devices.ControlFlags)Convert.ToInt32(RawData[Convert.ToInt32(profile.AlertControlOffset[0])]);
            if (!handle.HasFile)
            {
                // For a device read whose image fails the signature check, a first attempt with
                // fresh data compares up to 192 leading bytes against a separate ReadPages read. A
                // mismatch sets ReadRepeat and returns at once, so the caller's retry uses the
                // block-wise path. Exceptions from ReadPages are swallowed. When the bytes match,
                // or comparison is not possible, parsing continues with MEMORY_CHECKSUM_ERROR as a
                // provisional result.
                if (!HasValidSignature(profile))
                {
                    if (!ReadRepeat && dataReady)
                    {
                        ushort checkLength = Convert.ToUInt16(Math.Min(celeraLogSize, 192u));
                        try
                        {
                            List<byte> pages = device.ReadPages(0, checkLength);
                            for (int index = 0; index < pages.Count; index++)
                            {
                                if (RawData[index] != pages[index])
                                {
                                    ReadRepeat = true;
                                    return DraveFen.SDK.DraveFenIO.ERROR_CODES.MEMORY_CHECKSUM_ERROR;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    result = DraveFen.SDK.DraveFenIO.ERROR_CODES.MEMORY_CHECKSUM_ERROR;
                }
            }

            PCCurrentDate = DateTime.Now;
            if (!FromFile)
            {
                if (dataReady)
                {
                    // DownloadedTimeZone is UTC minus local time in minutes. For example, on a PC
                    // at UTC+2 it is -120. A reused cache copies the handle's earlier download
                    // time instead, so the values describe when the data was really read.
                    productInfo.Downloaded = DateTime.UtcNow;
                    productInfo.DownloadedTimeZone = Convert.ToInt32((productInfo.Downloaded - PCCurrentDate).TotalMinutes);
                }
                else
                {
                    productInfo.Downloaded = handle.Product.Downloaded;
                    productInfo.DownloadedTimeZone = handle.Product.DownloadedTimeZone;
                }
            }
            else
            {
                // For file data, a MinValue download time on the handle means none was recorded,
                // so the current time is stamped instead.
                if (handle.Product.Downloaded == DateTime.MinValue)
                {
                    productInfo.Downloaded = DateTime.UtcNow;
                    productInfo.DownloadedTimeZone = Convert.ToInt32((productInfo.Downloaded - PCCurrentDate).TotalMinutes);
                }
                else
                {
                    productInfo.Downloaded = handle.Product.Downloaded;
                    productInfo.DownloadedTimeZone = handle.Product.DownloadedTimeZone;
                }
            }

            if (FirmwareVersion < 9)
            {
                // The device clock is seconds since ProductTimeStart, read from DataBuffer, not
                // RawData.
                uint clockSeconds = ByteConverter.ToUInt32(DataBuffer.GetRange(Convert.ToInt32(profile.ClockRange[0]), Convert.ToInt32(profile.ClockRange[1])).ToArray());
                LoggerDate = ProductTimeStart + TimeSpan.FromSeconds(clockSeconds);
                if (dataReady)
                {
                    // Only the time of day is compared, so the offset stays within one day. For
                    // example, a PC at 10:00:30 and a logger at 10:00:00 give 30. Without fresh
                    // data, the stored LoggerOffset is reported instead.
                    int offsetSeconds = Convert.ToInt32((PCCurrentDate.TimeOfDay - LoggerDate.TimeOfDay).TotalSeconds);
                    productInfo.ClockOffset = offsetSeconds;
                    LoggerOffset = offsetSeconds;
                }
                else
                {
                    productInfo.ClockOffset = LoggerOffset;
                }
            }

            productInfo.DeviceType = DeviceID;
            productInfo.DeviceModel = DeviceModel;
            productInfo.ProductID = ProductName;
            // The second element of each range is its byte length. These lengths become both the
            // reader's field sizes and the maxima reported in productInfo.
            ChannelInfoBytes = Convert.ToUInt16(profile.ChannelInfoRange[1]);
            productInfo.MaxChannelInfo = ChannelInfoBytes;
            UserInfoBytes = Convert.ToUInt16(profile.UserInfoRange[1]);
            productInfo.MaxUserInfo = UserInfoBytes;
            PasswordBytes = Convert.ToUInt16(profile.PasswordRange[1]);
            productInfo.MaxPassword = PasswordBytes;
            productInfo.ChannelID = Convert.ToUInt16(RawData[Convert.ToInt32(profile.ChannelIdOffset[0])]);
            productInfo.CodePage = Convert.ToUInt32(ByteConverter.GetCodePage(Convert.ToUInt16(RawData[Convert.ToInt32(profile.CodePageOffset[0])])));
            productInfo.MaxStartsConfig = Convert.ToUInt32(RawData[Convert.ToInt32(profile.MaxStartsOffset[0])]);
            // Starts are a running counter minus a base, and the base is read only when a maximum
            // is configured. The subtraction is unsigned, and the result is capped at 65535 a few
            // lines below.
            uint startCount = ByteConverter.ToUInt32(GetByteRange(profile.StartCountRange[0], profile.StartCountRange[1], RawData));
            uint startBase = 0;
            if (productInfo.MaxStartsConfig > 0)
                startBase = ByteConverter.ToUInt32(GetByteRange(profile.StartBaseRange[0], profile.StartBaseRange[1], RawData));
            productInfo.NumberOfStarts = startCount - startBase;
            productInfo.NumReadingsConfig = ByteConverter.ToUInt32(GetByteRange(profile.ReadingsConfigRange[0], profile.ReadingsConfigRange[1], RawData));
            productInfo.MaxDurationLimit = 255;
            productInfo.MaxStartDelay = 16777214;
            productInfo.MinLogInterval = MinLogInterval;
            productInfo.MaxLogInterval = MaxLogInterval;
            productInfo.MaxRecordDelay = MaxRecordDelay;
            productInfo.MaxNumberSensors = 3;
            if (productInfo.NumberOfStarts > 65535)
                productInfo.NumberOfStarts = 65535;
            // An offset of 0 in the profile means no duration-limit byte exists, and DurationLimit
            // is left as it was.
            if (profile.DurationLimitOffset[0] != 0)
                productInfo.DurationLimit = Convert.ToUInt32(RawData[Convert.ToInt32(profile.DurationLimitOffset[0])]);
            LogSize = profile.LogSizeInfo[1];

            // A 5-byte serial field is built as 4 bytes of text plus the fifth byte in decimal. A
            // single-digit fifth byte gets a resource prefix, so byte 7 becomes the prefix
            // followed by "7", while 42 is appended as is.
            if (profile.SerialNumberRange[1] == 5)
            {
                productInfo.SerialNumber = ByteConverter.BytesToString(GetByteRange(profile.SerialNumberRange[0], profile.SerialNumberRange[1] - 1, RawData), false);
                string suffix = Convert.ToInt32(RawData[Convert.ToInt32(profile.SerialNumberRange[0] + 4)]).ToString();
                if (suffix.Length == 1)
                    suffix = ResourceStrings.GetString(3298) + suffix;
                productInfo.SerialNumber = productInfo.SerialNumber + suffix;
            }
            else
            {
                productInfo.SerialNumber = ByteConverter.BytesToString(GetByteRange(profile.SerialNumberRange[0], profile.SerialNumberRange[1], RawData), false);
            }
            SerialNumber = productInfo.SerialNumber;

            // Null bytes are trimmed from the channel info. An empty result, or one matching
            // either of two resource texts, is replaced by the serial number.
            byte[] channelBytes = ByteConverter.TrimNulls(GetByteRange(profile.ChannelInfoRange[0], profile.ChannelInfoRange[1], RawData));
            if (channelBytes != null)
                productInfo.ChannelInfo = ByteConverter.DecodeText(channelBytes);
            if (productInfo.ChannelInfo.Length == 0 || productInfo.ChannelInfo == ResourceStrings.GetString(3301) || productInfo.ChannelInfo == ResourceStrings.GetString(3322))
                productInfo.ChannelInfo = productInfo.SerialNumber;

            // The radio branch covers firmware 9 to 11 only. Its start method, reading
            // configuration and duration maximum differ per version: 20 for 9, 45 for 10 and 255
            // for 11.
            if (FirmwareVersion > 8 && FirmwareVersion < 12)
            {
                ModemStatus = (ModemState)RawData[Convert.ToInt32(profile.ModemStateOffset[0])];
                TICProfile = Convert.ToUInt16(ByteConverter.ToUInt32(GetByteRange(profile.TicProfileRange[0], profile.TicProfileRange[1], RawData)));
                productInfo.StartMethod = DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON_SLEEP;
                productInfo.NumReadingsConfig = 0;
                if (FirmwareVersion == 11)
                    productInfo.NumReadingsConfig = MaxBuffer;
                productInfo.DurationLimit = Convert.ToUInt32(RawData[Convert.ToInt32(profile.RadioDurationOffset[0])]);
                if (FirmwareVersion == 9)
                    productInfo.MaxDurationLimit = 20;
                if (FirmwareVersion == 10)
                    productInfo.MaxDurationLimit = 45;
                if (FirmwareVersion == 11)
                    productInfo.MaxDurationLimit = 255;
                uint elapsedMinutes = ByteConverter.ToUInt32(GetByteRange(profile.ElapsedMinutesRange[0], profile.ElapsedMinutesRange[1], DataBuffer));
                // Zero and all-ones elapsed minutes are both taken as "not set", and the timing
                // fields are then left unchanged.
                if (elapsedMinutes != 0 && elapsedMinutes != uint.MaxValue)
                {
                    // Subtracting the elapsed minutes and the UTC-minus-local offset gives a local
                    // start time. For example, a download at 12:00 UTC, 90 minutes elapsed and an
                    // offset of -120 give 12:00 - 1:30 + 2:00 = 12:30.
                    productInfo.RecordStart = productInfo.Downloaded - new TimeSpan(0, Convert.ToInt32(elapsedMinutes), 0) - TimeSpan.FromMinutes(productInfo.DownloadedTimeZone);
                    if (DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.IS0TAG)
                    {
                        productInfo.Finish = productInfo.RecordStart;
                    }
                    else
                    {
                        productInfo.TimeZone = productInfo.DownloadedTimeZone;
                        productInfo.FirstReading = productInfo.RecordStart;
                        uint loggedMinutes = ByteConverter.ToUInt32(GetByteRange(profile.LoggedMinutesRange[0], profile.LoggedMinutesRange[1], RawData));
                        productInfo.LastReading = productInfo.RecordStart + TimeSpan.FromMinutes(loggedMinutes);
                        productInfo.Finish = productInfo.LastReading;
                    }
                }
            }
            else
            {
                // For the other firmware, the Warning status bit selects button start over
                // date/time start. Firmware 3 with a nonzero major revision can switch to
                // BUTTON_SLEEP through the access or Broadcast flags.
                if (LTStatus.HasFlag(StatusFlags.Warning))
                    productInfo.StartMethod = DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON;
                else
                    productInfo.StartMethod = DraveFen.SDK.DraveFenIO.START_METHOD.DATE_TIME;
                if (FirmwareVersion == 3 && RevisionMajor > 0)
                {
                    productInfo.StartMethodSupported = productInfo.StartMethodSupported | DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON_SLEEP;
                    if (UStatus.HasFlag(AccessFlags.Create) && LTStatus.HasFlag(StatusFlags.Warning))
                        productInfo.StartMethod = DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON_SLEEP;
                    if (ControlFlags.HasFlag(FrameFlags.Broadcast))
                        productInfo.StartMethod = DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON_SLEEP;
                }
                // The finish time is seconds since ProductTimeStart, read from RawData.
                BaseDate = ProductTimeStart + TimeSpan.FromSeconds(ByteConverter.ToUInt32(GetByteRange(profile.FinishTimeRange[0], profile.FinishTimeRange[1], RawData)));
                productInfo.Finish = BaseDate;
            }

            ReadCredentials(profile, ref productInfo);
            productInfo.StartMethodSupported = GetStartMethod();
            if (productInfo.MaxStartsConfig > 0)
            {
                // Remaining starts never go below 0. When no maximum is configured, -1 is
                // reported.
                productInfo.StartsRemaining = Convert.ToInt32(productInfo.MaxStartsConfig) - Convert.ToInt32(productInfo.NumberOfStarts);
                if (productInfo.StartsRemaining < 0)
                    productInfo.StartsRemaining = 0;
            }
            else
            {
                productInfo.StartsRemaining = -1;
            }
            if (LTStatus.HasFlag(StatusFlags.Connected))
                productInfo.ReadingsFlag = productInfo.ReadingsFlag | DraveFen.SDK.DraveFenIO.READING_FLAGS.WRAPPED_PRESTART_LOG;
            if (LTStatus.HasFlag(StatusFlags.Locked))
                productInfo.ReadingsFlag = productInfo.ReadingsFlag | DraveFen.SDK.DraveFenIO.READING_FLAGS.WRAPPED_MAIN_LOG;

            // DAControl is built from a high and a low byte. Firmware 8 adds a third byte as bits
            // 16 to 23. For example, high 0x01, low 0x20 and ext 0x02 give 0x020120.
            productInfo.DAControl = (DraveFen.SDK.DraveFenIO.DACONTROL_FLAGS)Convert.ToUInt16((RawData[Convert.ToInt32(profile.DaControlHighOffset[0])] << 8) + RawData[Convert.ToInt32(profile.DaControlLowOffset[0])]);
            if (FirmwareVersion == 8)
                productInfo.DAControl = (DraveFen.SDK.DraveFenIO.DACONTROL_FLAGS)((int)productInfo.DAControl | RawData[Convert.ToInt32(profile.DaControlExtOffset[0])] << 16);
            // Start delay and log interval are stored in seconds and reported in milliseconds.
            productInfo.StartDelay = ByteConverter.ToUInt32(GetByteRange(profile.StartDelayRange[0], profile.StartDelayRange[1], RawData)) * 1000;
            productInfo.LogInterval = ByteConverter.ToUInt32(GetByteRange(profile.LogIntervalRange[0], profile.LogIntervalRange[1], RawData)) * 1000;
            // The time-zone byte is signed quarter hours. For example, 0xF8 is -8, which gives
            // -120 minutes.
            if (FirmwareVersion < 9)
                productInfo.TimeZone = (sbyte)RawData[Convert.ToInt32(profile.TimeZoneOffset[0])] * 15;
            // A zero interval is replaced by one minute so later reading-time calculations have a
            // usable step, and the image is flagged as a checksum error.
            if (productInfo.LogInterval == 0)
            {
                productInfo.LogInterval = 60000;
                result = DraveFen.SDK.DraveFenIO.ERROR_CODES.MEMORY_CHECKSUM_ERROR;
            }
            // EndIndex is replaced when it is zero or larger than the space the profile allows.
            if (EndIndex > ComputeAvailableSpace(profile) || EndIndex == 0)
                EndIndex = GetAvailableBufferSize(profile);

            productInfo.DeviceFlags = DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.NONE;
            if (LTStatus.HasFlag(StatusFlags.Paused))
                productInfo.DeviceFlags = productInfo.DeviceFlags | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CONTINUOUS;
            if (!DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.PRESTART_DISABLED))
                productInfo.DeviceFlags = productInfo.DeviceFlags | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.ENABLED_PRESTART;
            if (DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.LEASED_TRIPS))
                productInfo.DeviceFlags = productInfo.DeviceFlags | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LEASE_CONTROL;
            if (DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.TIMEZONE_DAYLIGHT))
                productInfo.DeviceFlags = productInfo.DeviceFlags | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.TIMEZONE_DAYLIGHT;
            if (DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.TIMEZONE_SET))
                productInfo.DeviceFlags = productInfo.DeviceFlags | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.TIMEZONE_KNOWN;
            if (DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_CONFIG))
                productInfo.DeviceFlags = productInfo.DeviceFlags | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_ENABLED;
            if (DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_LOCKED))
                productInfo.DeviceFlags = productInfo.DeviceFlags | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_LOCKED;
            if (DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.DOWNLOAD_STOP))
                productInfo.DeviceFlags = productInfo.DeviceFlags | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.DOWNLOAD_STOP;
            if (!LTStatus.HasFlag(StatusFlags.Reserved) && StartPointer == 0)
                productInfo.DeviceFlags = productInfo.DeviceFlags | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.DISABLE_LOGGING;
            if (!(FirmwareVersion == 1 && RevisionMajor < 2))
                productInfo.DeviceFlags = productInfo.DeviceFlags | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.CAN_HIBERNATE;
            if (LTStatus.HasFlag(StatusFlags.Reserved) && (LTStatus.HasFlag(StatusFlags.Error) || LTStatus.HasFlag(StatusFlags.Busy) || LTStatus.HasFlag(StatusFlags.Ready)))
                productInfo.DeviceFlags = productInfo.DeviceFlags | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CURRENTLY;
            if (DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_DOWNLOAD))
                productInfo.DeviceFlags = productInfo.DeviceFlags | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_DOWNLOAD | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.CAN_PASSWORD_DOWNLOAD;
            // The password-download capability is kept only for firmware 1 with format above 5,
            // firmware 2 with format above 0, and firmware 3 to 5. Everywhere else both
            // password-download flags are removed, even if DataFlags set them just above.
            if ((FirmwareVersion == 1 && FormatVersion > 5) || (FirmwareVersion == 2 && FormatVersion > 0) || (FirmwareVersion > 2 && FirmwareVersion < 6))
                productInfo.DeviceFlags = productInfo.DeviceFlags | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.CAN_PASSWORD_DOWNLOAD;
            else
                productInfo.DeviceFlags = productInfo.DeviceFlags & ~(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_DOWNLOAD | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.CAN_PASSWORD_DOWNLOAD);

            // StoppedLogging is only ever set here, never cleared.
            if (!productInfo.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CURRENTLY) && !LTStatus.HasFlag(StatusFlags.Ready))
                StoppedLogging = true;
            if (FirmwareVersion < 9)
            {
                productInfo.NextStart = ReadTimestamp(profile, DataBuffer);
                // A share of LogSizeInfo[1]/256 of the buffer, plus 2, is not available for
                // readings. For example, 8000 bytes with a value of 32 gives 8000 - (1000 + 2) =
                // 6998.
                productInfo.MaxReadings = LogBufferSize - (Convert.ToUInt32(LogBufferSize * profile.LogSizeInfo[1] / 256) + 2);
            }

            // Reading counts are computed only for pre-radio firmware with data written, or for
            // firmware 11. A failure zeroes all three counts and reports ERROR_RETRIEVING_LOGS
            // only when logs were requested.
            if ((WritePointer > 0 && FirmwareVersion < 9) || FirmwareVersion == 11)
            {
                try
                {
                    UpdateReadingCount(profile, ref productInfo);
                }
                catch
                {
                    productInfo.NumOfReadings = 0;
                    productInfo.NumStartedReadings = 0;
                    productInfo.NumPrestartReadings = 0;
                    if (readLogs)
                        result = DraveFen.SDK.DraveFenIO.ERROR_CODES.ERROR_RETRIEVING_LOGS;
                }
            }
            else
            {
                productInfo.NumOfReadings = 0;
                productInfo.NumStartedReadings = 0;
                productInfo.NumPrestartReadings = 0;
            }

            Identify(ref productInfo);
            // ParseResponse's code fills in for a successful result. It also replaces a
            // provisional checksum error whenever ParseResponse itself failed.
            ErrorCode = ParseResponse(profile, ref productInfo, DataBuffer);
            if (result == DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS)
                result = ErrorCode;
            if (result == DraveFen.SDK.DraveFenIO.ERROR_CODES.MEMORY_CHECKSUM_ERROR && ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS)
                result = ErrorCode;
            if (IsBufferTooSmall(profile))
                AllocateMemoryBlocks(profile);
            // Unit conversion runs only when the handle's selected scale is not Celsius.
            if (SelectedScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS)
                ConvertSensorUnits(ref productInfo, SelectedScale, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS);
            productInfo.NumSensorStructs = Convert.ToUInt16(CalibrationSets.Count);
            if (ReaderOptions.Instance.LogMemory)
                ByteConverter.DumpMemory(RawData, DeviceID.ToString() + ResourceStrings.GetString(3343) + productInfo.ChannelInfo);
            if (handle.SelectionStart != DateTime.MinValue)
                productInfo.ExtraFlags = productInfo.ExtraFlags | DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.SLTD;
            if (FirmwareVersion == 5 || (FirmwareVersion == 2 && RevisionMajor > 1))
                productInfo.ExtraFlags = productInfo.ExtraFlags | DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.EVEN_INTERVAL;

            // Readings are decoded only on request and only when counts were found. A decode
            // exception replaces any earlier result with ERROR_RETRIEVING_LOGS. Logging is stopped
            // after a live download when the device asks for download-stop and the caller did not
            // request keepRunning.
            if (readLogs)
            {
                SetDacControl(profile, productInfo.DAControl);
                if (productInfo.NumOfReadings > 0)
                {
                    try
                    {
                        ErrorCode = DecodeReadings(profile, ref productInfo, device, handle);
                        if (result == DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS)
                            result = ErrorCode;
                    }
                    catch
                    {
                        result = DraveFen.SDK.DraveFenIO.ERROR_CODES.ERROR_RETRIEVING_LOGS;
                    }
                    if (!FromFile)
                    {
                        if (DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.DOWNLOAD_STOP) && !keepRunning)
                            StopLogging(device, profile, false);
                    }
                }
                else if (FirmwareVersion < 9)
                {
                    // Pre-radio firmware with no readings reports NO_READINGS, replacing any
                    // earlier result.
                    result = DraveFen.SDK.DraveFenIO.ERROR_CODES.NO_READINGS;
                }
            }

            UpdateProductInfo(profile, ref productInfo);
            ErrorCode = OpenDevice(profile, ref productInfo);
            // An unsupported format version overrides every other outcome as the final result.
            if (!IsValidRegister(FormatVersion))
                result = DraveFen.SDK.DraveFenIO.ERROR_CODES.FORMAT_VERSION;
            return result;
        }
    }
}
