/*
 * Reads a logger's configuration and log memory, or reuses buffers already loaded from a file, and
 * fills a product record with identity, timing, flag and reading-count fields before returning a
 * status code. On a live device it rebuilds the output buffer, reads the configuration block into
 * RawData and, when downloadData is set, reads the log area into ExtendedRawData.
 * ReadConfigFromMemory then parses the buffers, and fields are read from RawData, DataBuffer and
 * ExtendedRawData at offsets given by the FirmwareProfile. Branches on FirmwareVersion 4 treat
 * times as seconds added to ProductTimeStart, while the other branches read date values directly.
 * The returned code starts as SUCCESS and is replaced by later results, with a bad format version
 * overriding all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Devices
{
	internal partial class AlertSettingsMapper : CalibrationReaderBase
	{
		/// <summary>
		/// With handle.HasFile set, no device I/O is done and the buffers already loaded are
		/// parsed. downloadData adds the log-area read and reading decoding, and keepLogging
		/// suppresses the command write and the stop at the end.
		/// </summary>
		internal override DraveFen.SDK.DraveFenIO.ERROR_CODES ReadLogData(FirmwareProfile profile, ref DraveFen.SDK.DraveFenIO.ProductInfo product, SerialDeviceBase device, DraveFen.SDK.DraveFenIO.DraveFenHandle handle, bool downloadData, bool keepLogging, bool option1 = false, bool option2 = false)
		{
			// Reused for several read lengths: the first-block size, the remainder after padding,
			// then the log memory size.
			uint byteCount = 0u;
			DraveFen.SDK.DraveFenIO.ERROR_CODES result = DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
			if (!handle.HasFile)
			{
				byteCount = MemorySize2;
				// A comm error after the build is retried once after 500 ms. A second failure
				// clears CommErrorPending and returns COMMS_ERROR. RegRetrievalTime is stamped
				// after each build.
				bool bufferBuilt = BuildOutputBuffer(device, profile, false);
				RegRetrievalTime = DateTime.Now;
				if (device.LastCommError != 0)
				{
					Thread.Sleep(500);
					bufferBuilt = BuildOutputBuffer(device, profile, false);
					RegRetrievalTime = DateTime.Now;
					if (device.LastCommError != 0)
					{
						handle.CommErrorPending = false;
						return DraveFen.SDK.DraveFenIO.ERROR_CODES.COMMS_ERROR;
					}
				}
				// The capacity is 3440 bytes when records are padded, otherwise MemorySize2.
				RawData = new List<byte>((int)((!padRecords) ? byteCount : 3440u));
				if (device.FirmwareVersion == 5)
				{
					// Firmware 5 devices are read from address 0 of Register5. A short read is
					// discarded and retried once after 20 ms, and a second short read sets
					// ErrorCode and returns COMMS_ERROR.
					RawData.AddRange(device.ReadMemory(0u, byteCount, RegisterIndex.Register5, 17, 2));
					if ((uint)RawData.Count < byteCount)
					{
						RawData.Clear();
						Thread.Sleep(20);
						RawData.AddRange(device.ReadMemory(0u, byteCount, RegisterIndex.Register5, 17, 2));
						if ((uint)RawData.Count < byteCount)
						{
							ErrorCode = DraveFen.SDK.DraveFenIO.ERROR_CODES.COMMS_ERROR;
							return ErrorCode;
						}
					}
					// Zeros are appended until RawData reaches PaddingEnd[0], then the remainder
					// up to 3440 is read from that address. Example: with PaddingEnd[0] = 1000 and
					// a 900-byte first read, 100 zeros are added and 2440 bytes are read from
					// address 1000.
					if (padRecords)
					{
						while (RawData.Count < (int)profile.PaddingEnd[0])
						{
							RawData.Add(0);
						}
						byteCount = (uint)(3440 - (int)profile.PaddingEnd[0]);
						RawData.AddRange(device.ReadMemory(profile.PaddingEnd[0], byteCount, RegisterIndex.Register5, 17, 2));
						if ((ulong)(uint)RawData.Count < 3440uL)
						{
							ErrorCode = DraveFen.SDK.DraveFenIO.ERROR_CODES.COMMS_ERROR;
							return ErrorCode;
						}
					}
				}
				else
				{
					if (downloadData)
					{
						// If the logger's wake time is still ahead and falls within the expected
						// transfer time plus 2 s, the thread sleeps until 2 s past the wake time,
						// then reconnects and rebuilds the buffer. Example: a channel timeout of
						// 10 gives waitSeconds 17, so a wake time up to 19 s away triggers the
						// wait.
						DateTime wakeTime = ByteConverter.ToDateTime(DataBuffer.GetRange((int)profile.WakeTimeRange[0], (int)profile.WakeTimeRange[1]));
						if (wakeTime != DateTime.MinValue && wakeTime > DateTime.UtcNow)
						{
							byte waitSeconds = (byte)(7 + handle.Channel.CalculateTimeout((uint)(3440 + (downloadData ? GetMemorySize(profile, product) : 0)), DraveFen.SDK.DraveFenIO.INTERFACE_SPEED.SPEED_1MHZ));
							if (DateTime.UtcNow + TimeSpan.FromSeconds(waitSeconds + 2) > wakeTime)
							{
								TimeSpan timeSpan = wakeTime - DateTime.UtcNow;
								Thread.Sleep((int)((timeSpan.TotalSeconds + 2.0) * 1000.0));
								int commTimeout = device.Connect(handle.Interface, 2);
								bufferBuilt = BuildOutputBuffer(device, profile, false);
								RegRetrievalTime = DateTime.Now;
							}
						}
					}
					// Other devices read a fixed 3440-byte block through the channel, and any
					// shorter result returns COMMS_ERROR.
					RawData.AddRange(handle.Channel.ReadRecords(2684354560u, System.Convert.ToUInt16(3440u), handle, 2, 3, DraveFen.SDK.DraveFenIO.INTERFACE_SPEED.SPEED_1MHZ, false));
					if ((ulong)(uint)RawData.Count < 3440uL)
					{
						ErrorCode = DraveFen.SDK.DraveFenIO.ERROR_CODES.COMMS_ERROR;
						return ErrorCode;
					}
				}
				// Catches a comm error raised by any of the reads above, even when the byte counts
				// were met.
				if (device.LastCommError != 0)
				{
					handle.CommErrorPending = false;
					return DraveFen.SDK.DraveFenIO.ERROR_CODES.COMMS_ERROR;
				}
				// Firmware below 8 that is not firmware 4 gets four zero bytes appended to
				// RawData.
				if (FirmwareVersion != 4)
				{
					if (FirmwareVersion < 8)
					{
						RawData.AddRange(new byte[4]);
					}
				}
				else if (device.FirmwareVersion == 5 && downloadData)
				{
					// Adds the download time from DataBuffer to the log interval from RawData. If
					// fewer than 3 s are left relative to the seconds elapsed since
					// ProductTimeStart, the code waits 4 s and rebuilds the buffer. Example: 1000
					// + 60 = 1060 with 1058 s elapsed leaves 2, which triggers the wait.
					uint elapsedLimit = ByteConverter.ToUInt32(ByteConverter.SwapEndian(DataBuffer.GetRange(Convert.ToInt32(profile.DownloadTimeRange[0]), Convert.ToInt32(profile.DownloadTimeRange[1])).ToArray())) + ByteConverter.ToUInt32(ByteConverter.SwapEndian(RawData.GetRange(Convert.ToInt32(profile.LogIntervalRange[0]), Convert.ToInt32(profile.LogIntervalRange[1])).ToArray()));
					TimeSpan timeSpan2 = DateTime.Now.ToUniversalTime() - ProductTimeStart;
					if (elapsedLimit - (uint)timeSpan2.TotalSeconds < 3)
					{
						Thread.Sleep(4000);
						bufferBuilt = BuildOutputBuffer(device, profile, false);
						RegRetrievalTime = DateTime.Now;
					}
				}
				if (FirmwareVersion != 4)
				{
					// When downloading without keepLogging and the status has Error or Busy, byte
					// 41 is written to the command address. On devices other than firmware 5, this
					// write first waits for the handle lock to clear.
					if (downloadData && !keepLogging && (LTStatus.HasFlag((System.Enum)StatusFlags.Error) || LTStatus.HasFlag((System.Enum)StatusFlags.Busy)))
					{
						if (device.FirmwareVersion != 5)
						{
							while (handle.Locked)
							{
								Thread.Sleep(5);
							}
							Thread.Sleep(5);
						}
						DraveFen.SDK.DraveFenIO.ERROR_CODES dacStatus = WriteByteAt(device, 41, profile.CommandAddress[0]);
						if (dacStatus != 0)
						{
							Thread.Sleep(100);
							// A second failed write is only logged and does not change the
							// returned status.
							dacStatus = WriteByteAt(device, 41, profile.CommandAddress[0]);
							if (dacStatus != 0)
							{
								ByteConverter.WriteLog(DateTime.Now.ToString() + ResourceStrings.GetString(3234) + dacStatus.ToString() + ResourceStrings.GetString(3291) + ErrorDetails.ToString());
							}
						}
					}
				}
				else if (downloadData && !keepLogging && (HeaderBytes[5] == 1 || HeaderBytes[5] == 2 || HeaderBytes[5] == 7))
				{
					// On firmware 4, a header status byte of 1, 2 or 7 triggers this device read
					// instead of the command write.
					device.ReadData(1, 2);
				}
				if (downloadData)
				{
					// The log area is read from Register8 on firmware 4, through ReadRecords on
					// devices other than firmware 5, and from Register4 on firmware 5. Any read
					// shorter than GetMemorySize returns COMMS_ERROR.
					byteCount = GetMemorySize(profile, product);
					ExtendedRawData.Clear();
					if (FirmwareVersion == 4)
					{
						ExtendedRawData.AddRange(device.ReadMemory(0u, byteCount, RegisterIndex.Register8, 17, 2));
					}
					else if (device.FirmwareVersion != 5)
					{
						while (handle.Locked)
						{
							Thread.Sleep(5);
						}
						// Waits for the handle lock, issues ReadData(0, 2) and pauses 10 ms before
						// reading records.
						handle.Channel.ReadData(0, 2);
						Thread.Sleep(10);
						// A single ReadRecords call is limited to 65535 bytes by its ushort
						// length. Above that size, the rest is read in a second call from byte 65535.
						if (byteCount <= 65535)
						{
							ExtendedRawData.AddRange(device.ReadRecords(2818572288u, System.Convert.ToUInt16(byteCount), handle, 2, 0, DraveFen.SDK.DraveFenIO.INTERFACE_SPEED.SPEED_1MHZ, false));
						}
						else
						{
							ushort chunkSize = 65535;
							ExtendedRawData.AddRange(device.ReadRecords(2818572288u, chunkSize, handle, 2, 0, DraveFen.SDK.DraveFenIO.INTERFACE_SPEED.SPEED_1MHZ, false));
							// Example: for 100000 bytes the second call reads 34465 bytes. A
							// remainder above 65535 makes Convert.ToUInt16 throw
							// OverflowException.
							chunkSize = System.Convert.ToUInt16(byteCount - chunkSize);
							ExtendedRawData.AddRange(device.ReadRecords(2818572288u + 65535u, chunkSize, handle, 2, 0, DraveFen.SDK.DraveFenIO.INTERFACE_SPEED.SPEED_1MHZ, false));
						}
					}
					else
					{
						ExtendedRawData.AddRange(device.ReadMemory(0u, byteCount, RegisterIndex.Register4, 17, 2));
					}
					if ((ulong)(uint)ExtendedRawData.Count < byteCount)
					{
						ErrorCode = DraveFen.SDK.DraveFenIO.ERROR_CODES.COMMS_ERROR;
						return ErrorCode;
					}
				}
				else if (FirmwareVersion == 4)
				{
					// Without a download, firmware 4 reads only from address 0 through the end of
					// the extended header (offset plus length).
					ExtendedRawData.AddRange(device.ReadMemory(0u, profile.ExtendedHeaderRange[0] + profile.ExtendedHeaderRange[1], RegisterIndex.Register8, 17, 2));
				}
			}
			else
			{
				// File data was loaded beforehand, so parsing starts directly.
				FromFile = true;
			}
			ReadConfigFromMemory(profile);
			// LogBufferSize takes EndIndex before EndIndex is clamped further below.
			LogBufferSize = EndIndex;
			SelectedScale = handle.CurrentScale;
			// Each of these fields is one byte at the start offset of its profile range.
			FormatVersion = RawData[Convert.ToInt32(profile.FormatVersionRange[0])];
			DataFlags = (DraveFen.SDK.DraveFenIO.DATA_FLAGS)Convert.ToInt32(RawData[Convert.ToInt32(profile.DataFlagsRange[0])]);
			AlertControl = (ControlFlags)Convert.ToInt32(RawData[Convert.ToInt32(profile.AlertControlRange[0])]);
			LControl = (DraveFen.SDK.DraveFenIO.LCONTROL)Convert.ToInt32(RawData[Convert.ToInt32(profile.LControlRange[0])]);
			if (!HasValidSignature(profile))
			{
				// Only on the first attempt with a live firmware 5 device and dataReady, the first
				// 256 bytes are read again and compared. A mismatch sets ReadRepeat and returns at
				// once, and ReadRepeat stops this re-check on a later call. A match still leaves
				// MEMORY_CHECKSUM_ERROR as the pending result.
				if (!ReadRepeat && !handle.HasFile && dataReady && device.FirmwareVersion == 5)
				{
					List<byte> verifyBytes = device.ReadMemory(0u, 256u, RegisterIndex.Register5, 17, 2);
					for (int i = 0; i < verifyBytes.Count; i++)
					{
						if (RawData[i] != verifyBytes[i])
						{
							ReadRepeat = true;
							return DraveFen.SDK.DraveFenIO.ERROR_CODES.MEMORY_CHECKSUM_ERROR;
						}
					}
				}
				result = DraveFen.SDK.DraveFenIO.ERROR_CODES.MEMORY_CHECKSUM_ERROR;
			}
			PCCurrentDate = DateTime.Now;
			if (!FromFile)
			{
				if (dataReady)
				{
					product.Downloaded = DateTime.UtcNow;
					// Stores UTC minus local time in minutes. Example: 12:00 UTC read on a PC at
					// 14:00 local gives -120.
					product.DownloadedTimeZone = Convert.ToInt32((product.Downloaded - PCCurrentDate).TotalMinutes);
				}
				else
				{
					product.Downloaded = handle.Product.Downloaded;
					product.DownloadedTimeZone = handle.Product.DownloadedTimeZone;
				}
			}
			else
			{
				// For file data, the stored download time is used. If that time is unset, the
				// logger date from DataBuffer is used, then the download time from RawData.
				// Firmware 4 instead adds stored seconds to ProductTimeStart.
				product.Downloaded = handle.Product.Downloaded;
				product.DownloadedTimeZone = handle.Product.DownloadedTimeZone;
				if (product.Downloaded == DateTime.MinValue)
				{
					if (FirmwareVersion != 4)
					{
						product.Downloaded = ByteConverter.ToDateTime(DataBuffer.GetRange(Convert.ToInt32(profile.LoggerDateRange[0]), Convert.ToInt32(profile.LoggerDateRange[1])));
						product.DownloadedTimeZone = 0;
						if (product.Downloaded == DateTime.MinValue)
						{
							product.Downloaded = ByteConverter.ToDateTime(RawData.GetRange(Convert.ToInt32(profile.DownloadTimeRange[0]), Convert.ToInt32(profile.DownloadTimeRange[1])));
						}
					}
					else
					{
						TimeSpan ts = TimeSpan.FromSeconds(ByteConverter.ToUInt32(ByteConverter.SwapEndian(DataBuffer.GetRange(Convert.ToInt32(profile.LoggerSecondsRange[0]), Convert.ToInt32(profile.LoggerSecondsRange[1])).ToArray())));
						product.Downloaded = ProductTimeStart + ts;
						if (product.Downloaded == DateTime.MinValue)
						{
							TimeSpan ts2 = TimeSpan.FromSeconds(ByteConverter.ToUInt32(ByteConverter.SwapEndian(ExtendedRawData.GetRange(Convert.ToInt32(profile.DownloadTimeRange[0]), Convert.ToInt32(profile.DownloadTimeRange[1])).ToArray())));
							product.Downloaded = ProductTimeStart + ts2;
						}
					}
				}
			}
			if (FirmwareVersion != 4)
			{
				LoggerDate = ByteConverter.ToDateTime(DataBuffer.GetRange(Convert.ToInt32(profile.LoggerDateRange[0]), Convert.ToInt32(profile.LoggerDateRange[1])));
				// Starts are the big-endian start counter minus the offset value, which is read
				// without an endian swap here, and the result is capped at 65535.
				product.NumberOfStarts = ByteConverter.ToUInt32(ByteConverter.SwapEndian(GetByteRange(profile.StartCountRange[0], profile.StartCountRange[1], RawData))) - ByteConverter.ToUInt32(GetByteRange(profile.StartOffsetRange[0], profile.StartOffsetRange[1], RawData));
				if (product.NumberOfStarts > 65535)
				{
					product.NumberOfStarts = 65535u;
				}
			}
			else
			{
				TimeSpan ts3 = TimeSpan.FromSeconds(ByteConverter.ToUInt32(ByteConverter.SwapEndian(DataBuffer.GetRange(Convert.ToInt32(profile.LoggerSecondsRange[0]), Convert.ToInt32(profile.LoggerSecondsRange[1])).ToArray())));
				LoggerDate = ProductTimeStart + ts3;
				// Firmware 4 reads the start counter from DataBuffer and swaps the offset's byte
				// order, unlike the branch above.
				product.NumberOfStarts = ByteConverter.ToUInt32(ByteConverter.SwapEndian(GetByteRange(profile.StartCountRange[0], profile.StartCountRange[1], DataBuffer))) - ByteConverter.ToUInt32(ByteConverter.SwapEndian(GetByteRange(profile.StartOffsetRange[0], profile.StartOffsetRange[1], RawData)));
			}
			Downloaded = product.Downloaded;
			if (dataReady)
			{
				// Only times of day are compared, in seconds. Example: PC 10:00:30 and logger
				// 10:00:00 give 30, but 00:00:10 against 23:59:50 gives -86380.
				int clockOffset = product.ClockOffset = (LoggerOffset = Convert.ToInt32((PCCurrentDate.TimeOfDay - LoggerDate.TimeOfDay).TotalSeconds));
			}
			else
			{
				product.ClockOffset = LoggerOffset;
			}
			product.DeviceType = DeviceID;
			product.DeviceModel = DeviceModel;
			product.ProductID = ProductName;
			// The maximum text lengths are the lengths of the profile ranges, and they are also
			// kept on this object.
			product.MaxChannelInfo = (ChannelInfoBytes = Convert.ToUInt16(profile.ChannelInfoRange[1]));
			product.MaxUserInfo = (UserInfoBytes = Convert.ToUInt16(profile.UserInfoRange[1]));
			product.MaxPassword = (PasswordBytes = Convert.ToUInt16(profile.PasswordRange[1]));
			product.ChannelID = Convert.ToUInt16(RawData[Convert.ToInt32(profile.ChannelIdRange[0])]);
			product.CodePage = GetCodePage(profile);
			product.MaxStartsConfig = Convert.ToUInt32(RawData[Convert.ToInt32(profile.MaxStartsRange[0])]);
			product.NumReadingsConfig = ByteConverter.ToUInt32(ByteConverter.SwapEndian(GetByteRange(profile.NumReadingsRange[0], profile.NumReadingsRange[1], RawData)));
			product.DurationLimit = 0u;
			product.MaxDurationLimit = 255u;
			product.MaxStartDelay = 16777214u;
			product.MinLogInterval = MinLogInterval;
			product.MaxLogInterval = MaxLogInterval;
			product.MaxRecordDelay = MaxRecordDelay;
			product.MaxNumberSensors = 3;
			product.LControl = LControl;
			LogSize = profile.LogSizeRange[1];
			// The serial number is the ASCII range minus its last byte, followed by the decimal
			// value of the byte at offset + 4. A resource prefix is added when that value has one
			// digit. Example: byte 7 gives prefix plus "7", byte 42 gives "42".
			product.SerialNumber = ByteConverter.ToAsciiString(GetByteRange(profile.SerialNumberRange[0], profile.SerialNumberRange[1] - 1, RawData), false);
			int serialSuffix = Convert.ToInt32(RawData[Convert.ToInt32(profile.SerialNumberRange[0] + 4u)]);
			string suffixText = serialSuffix.ToString();
			if (suffixText.Length == 1)
			{
				suffixText = ResourceStrings.GetString(3298) + suffixText;
			}
			product.SerialNumber = product.SerialNumber + suffixText;
			SerialNumber = product.SerialNumber;
			// If the trimmed range yields null, ChannelInfo keeps its earlier value. An empty
			// value, or one equal to either resource string, is replaced by the serial number.
			byte[] channelBytes = ByteConverter.TrimNulls(GetByteRange(profile.ChannelInfoRange[0], profile.ChannelInfoRange[1], RawData));
			if (channelBytes != null)
			{
				product.ChannelInfo = ByteConverter.DecodeString(channelBytes);
			}
			if (product.ChannelInfo.Length == 0 || product.ChannelInfo == ResourceStrings.GetString(3301) || product.ChannelInfo == ResourceStrings.GetString(3322))
			{
				product.ChannelInfo = product.SerialNumber;
			}
			if (FirmwareVersion != 4)
			{
				// Other firmware chooses BUTTON when the Warning flag is set. BaseDate is never
				// earlier than ProductTimeStart.
				if (LTStatus.HasFlag((System.Enum)StatusFlags.Warning))
				{
					product.StartMethod = DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON;
				}
				else
				{
					product.StartMethod = DraveFen.SDK.DraveFenIO.START_METHOD.DATE_TIME;
				}
				BaseDate = ByteConverter.ToDateTime(RawData.GetRange(Convert.ToInt32(profile.StartDateRange[0]), Convert.ToInt32(profile.StartDateRange[1])));
				if (BaseDate < ProductTimeStart)
				{
					BaseDate = ProductTimeStart;
				}
			}
			else
			{
				// Firmware 4 chooses the start method from the start-mode byte: Pending or
				// Conflict gives BUTTON, NotFound gives BUTTON_SLEEP, and anything else gives
				// DATE_TIME.
				ResponseCode responseCode = (ResponseCode)Convert.ToInt32(RawData[Convert.ToInt32(profile.StartModeRange[0])]);
				if (responseCode == ResponseCode.Pending || responseCode == ResponseCode.Conflict)
				{
					product.StartMethod = DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON;
				}
				else if (responseCode == ResponseCode.NotFound)
				{
					product.StartMethod = DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON_SLEEP;
				}
				else
				{
					product.StartMethod = DraveFen.SDK.DraveFenIO.START_METHOD.DATE_TIME;
				}
			}
			ReadCredentials(profile, ref product);
			product.StartMethodSupported = GetStartMethod();
			// Verified channel info forces a zero maximum, so StartsRemaining becomes -1 below.
			if (ChannelInfoVerified)
			{
				product.MaxStartsConfig = 0u;
			}
			if (product.MaxStartsConfig > 0)
			{
				// Example: a maximum of 10 with 3 starts leaves 7, and 12 starts clamps to 0.
				product.StartsRemaining = Convert.ToInt32(product.MaxStartsConfig) - Convert.ToInt32(product.NumberOfStarts);
				if (product.StartsRemaining < 0)
				{
					product.StartsRemaining = 0;
				}
			}
			else
			{
				product.StartsRemaining = -1;
			}
			if (LTStatus.HasFlag((System.Enum)StatusFlags.Connected))
			{
				product.ReadingsFlag |= DraveFen.SDK.DraveFenIO.READING_FLAGS.WRAPPED_PRESTART_LOG;
			}
			if (LTStatus.HasFlag((System.Enum)StatusFlags.Locked))
			{
				product.ReadingsFlag |= DraveFen.SDK.DraveFenIO.READING_FLAGS.WRAPPED_MAIN_LOG;
			}
			// Joins a high and a low byte, so 0x01 and 0x20 give 0x0120. For the two listed device
			// types, an extra byte is shifted into bits 16 to 23.
			product.DAControl = (DraveFen.SDK.DraveFenIO.DACONTROL_FLAGS)Convert.ToUInt16((RawData[Convert.ToInt32(profile.DAControlHighRange[0])] << 8) + RawData[Convert.ToInt32(profile.DAControlLowRange[0])]);
			// Stored seconds become milliseconds, and zero falls back to 60000 ms.
			product.LogInterval = ByteConverter.ToUInt32(ByteConverter.SwapEndian(GetByteRange(profile.LogIntervalRange[0], profile.LogIntervalRange[1], RawData))) * 1000;
			if (DeviceID == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.UTRED30WIFI || DeviceID == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.UTRED3016R)
			{
				product.DAControl |= (DraveFen.SDK.DraveFenIO.DACONTROL_FLAGS)((int)Convert.ToUInt32(RawData[Convert.ToInt32(profile.DAControlExtRange[0])]) << 16);
			}
			if (product.LogInterval == 0)
			{
				product.LogInterval = 60000u;
			}
			// The signed byte counts quarter hours, so 0xF8 (-8) gives -120 minutes.
			product.TimeZone = ((FirmwareVersion != 4) ? ((sbyte)RawData[Convert.ToInt32(profile.TimeZoneRange[0])] * 15) : ((sbyte)RawData[Convert.ToInt32(profile.TimeZoneV4Range[0])] * 15));
			// An EndIndex of zero or above MaxBuffer is clamped to MaxBuffer.
			if (EndIndex > MaxBuffer || EndIndex == 0)
			{
				EndIndex = MaxBuffer;
			}
			product.DeviceFlags = DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.NONE;
			if (DataFlags.HasFlag((System.Enum)DraveFen.SDK.DraveFenIO.DATA_FLAGS.LEASED_TRIPS) && !ChannelInfoVerified)
			{
				product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LEASE_CONTROL;
			}
			if (DataFlags.HasFlag((System.Enum)DraveFen.SDK.DraveFenIO.DATA_FLAGS.TIMEZONE_DAYLIGHT))
			{
				product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.TIMEZONE_DAYLIGHT;
			}
			if (DataFlags.HasFlag((System.Enum)DraveFen.SDK.DraveFenIO.DATA_FLAGS.TIMEZONE_SET))
			{
				product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.TIMEZONE_KNOWN;
			}
			if (DataFlags.HasFlag((System.Enum)DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_CONFIG))
			{
				product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_ENABLED;
			}
			if (DataFlags.HasFlag((System.Enum)DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_LOCKED))
			{
				product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_LOCKED;
			}
			if (LControl.HasFlag((System.Enum)DraveFen.SDK.DraveFenIO.LCONTROL.STOPONDOWNLOAD))
			{
				product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.DOWNLOAD_STOP;
			}
			if (DataFlags.HasFlag((System.Enum)DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_DOWNLOAD))
			{
				product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_DOWNLOAD;
			}
			// These two capability flags are set in every case.
			product.DeviceFlags = (product.DeviceFlags | (DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.CAN_HIBERNATE | DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.CAN_PASSWORD_DOWNLOAD));
			if (FirmwareVersion != 4)
			{
				if (LTStatus.HasFlag((System.Enum)StatusFlags.Paused))
				{
					// For other firmware, the Reserved flag combined with Error, Busy or Ready
					// marks logging as current.
					product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CONTINUOUS;
				}
				if (LTStatus.HasFlag((System.Enum)StatusFlags.Reserved) && (LTStatus.HasFlag((System.Enum)StatusFlags.Error) || LTStatus.HasFlag((System.Enum)StatusFlags.Busy) || LTStatus.HasFlag((System.Enum)StatusFlags.Ready)))
				{
					product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CURRENTLY;
				}
				if (!DataFlags.HasFlag((System.Enum)DraveFen.SDK.DraveFenIO.DATA_FLAGS.PRESTART_DISABLED))
				{
					product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.ENABLED_PRESTART;
				}
				product.NextStart = ByteConverter.ToDateTime(RawData.GetRange(Convert.ToInt32(profile.StartDateRange[0]), Convert.ToInt32(profile.StartDateRange[1])));
				if (product.NextStart < ProductTimeStart)
				{
					product.NextStart = ProductTimeStart;
				}
				// NextStart is clamped to ProductTimeStart, then shifted by the time zone, minus
				// 60 minutes when daylight time is set. Example: TimeZone 120 with daylight moves
				// it back 60 minutes.
				product.NextStart = product.NextStart - TimeSpan.FromMinutes(product.TimeZone - (product.DeviceFlags.HasFlag((System.Enum)DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.TIMEZONE_DAYLIGHT) ? 60 : 0));
				// Example: a record size of 4 subtracts (256 - 4) / 4 = 63 from EndIndex.
				// StartDelay is stored in minutes and converted to milliseconds.
				product.MaxReadings = EndIndex - Convert.ToUInt32((256 - profile.LogSizeRange[1]) / profile.LogSizeRange[1]);
				product.StartDelay = (ByteConverter.ToUInt32(ByteConverter.SwapEndian(GetByteRange(profile.StartDelayRange[0], profile.StartDelayRange[1], RawData))) * 60000);
				if (!LTStatus.HasFlag((System.Enum)StatusFlags.Reserved) && StartPointer == 0)
				{
					product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.DISABLE_LOGGING;
				}
			}
			else
			{
				if (LControl.HasFlag((System.Enum)DraveFen.SDK.DraveFenIO.LCONTROL.QUICKSTARTENABLE))
				{
					product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CONTINUOUS;
				}
				// Firmware 4 takes the current logging state from header byte 5.
				ResponseCode responseCode = (ResponseCode)HeaderBytes[5];
				if (responseCode == ResponseCode.Pending || responseCode == ResponseCode.Rejected || responseCode == ResponseCode.Retry || responseCode == ResponseCode.Invalid)
				{
					product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CURRENTLY;
				}
				// responseCode now holds the start-mode byte, which the DISABLE_LOGGING test below
				// also uses.
				responseCode = (ResponseCode)RawData[Convert.ToInt32(profile.StartModeRange[0])];
				if (responseCode == ResponseCode.Pending)
				{
					product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.ENABLED_PRESTART;
				}
				TimeSpan timeSpan2 = TimeSpan.FromSeconds(ByteConverter.ToUInt32(ByteConverter.SwapEndian(RawData.GetRange(Convert.ToInt32(profile.NextStartRange[0]), Convert.ToInt32(profile.NextStartRange[1])).ToArray())));
				product.NextStart = ProductTimeStart + timeSpan2;
				if (EndIndex == 4064)
				{
					product.MaxReadings = 3937u;
				}
				else
				{
					// An EndIndex of 4064 maps directly to 3937. Otherwise, for example, a record
					// size of 2 and an EndIndex of 2048 give 2048 / 128 = 16, so 2048 - 15 = 2033.
					// StartDelay is stored in seconds here.
					product.MaxReadings = EndIndex - (EndIndex / (256 / profile.LogSizeRange[1]) - 1);
				}
				product.StartDelay = (ByteConverter.ToUInt32(ByteConverter.SwapEndian(GetByteRange(profile.StartDelayRange[0], profile.StartDelayRange[1], RawData))) * 1000);
				if (responseCode == default(ResponseCode) || responseCode == ResponseCode.Unknown)
				{
					product.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.DISABLE_LOGGING;
				}
			}
			// StoppedLogging is set only when logging is not current and Ready is clear.
			if (!product.DeviceFlags.HasFlag((System.Enum)DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CURRENTLY) && !LTStatus.HasFlag((System.Enum)StatusFlags.Ready))
			{
				StoppedLogging = true;
			}
			// With both pointers at zero and ShouldLogReading false, all counts are zero. If
			// counting throws, the counts are reset to zero and ERROR_RETRIEVING_LOGS is returned.
			if (WritePointer == 0 && StartPointer == 0 && !ShouldLogReading(profile, product))
			{
				product.NumStartedReadings = (product.NumOfReadings = (product.NumPrestartReadings = 0u));
			}
			else
			{
				try
				{
					UpdateReadingCount(profile, ref product);
				}
				catch
				{
					product.NumStartedReadings = (product.NumOfReadings = (product.NumPrestartReadings = 0u));
					result = DraveFen.SDK.DraveFenIO.ERROR_CODES.ERROR_RETRIEVING_LOGS;
				}
			}
			DraveFen.SDK.DraveFenIO.ERROR_CODES errorCode = Identify(ref product);
			// The parse result replaces SUCCESS, and it also replaces a checksum error when it is
			// nonzero. Any other earlier error stays.
			ErrorCode = ParseResponse(profile, ref product, DataBuffer);
			if (result == DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS)
			{
				result = ErrorCode;
			}
			if (result == DraveFen.SDK.DraveFenIO.ERROR_CODES.MEMORY_CHECKSUM_ERROR && ErrorCode != 0)
			{
				result = ErrorCode;
			}
			if (IsBufferTooSmall(profile))
			{
				AllocateMemoryBlocks(profile);
			}
			// Sensor values are converted from Celsius into the handle's selected scale.
			if (SelectedScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS)
			{
				ConvertSensorUnits(ref product, SelectedScale, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS);
			}
			product.NumSensorStructs = Convert.ToUInt16(CalibrationSets.Count);
			if (ReaderOptions.Instance.LogMemory)
			{
				ByteConverter.DumpMemory(RawData, DeviceID.ToString() + ResourceStrings.GetString(3343) + product.ChannelInfo);
			}
			LoadPdfInfo(profile, ref product);
			ApplyConfig(profile, ref product);
			if (downloadData)
			{
				// The DAC display flag follows the Fahrenheit PDF option before readings are
				// decoded.
				DraveFen.SDK.DraveFenIO.DACONTROL_FLAGS dacFlags = 0;
				if (product.PDFInfo.PDFOptions.HasFlag((System.Enum)DraveFen.SDK.DraveFenIO.PDF_OPTIONS.FAHRENHEIT))
				{
					dacFlags |= DraveFen.SDK.DraveFenIO.DACONTROL_FLAGS.DISPLAY_FAHRENHEIT;
				}
				SetDacControl(profile, dacFlags);
				if (product.NumOfReadings > 0)
				{
					try
					{
						// A decode error replaces only SUCCESS, and an exception gives
						// ERROR_RETRIEVING_LOGS.
						ErrorCode = DecodeReadings(profile, ref product, device, handle);
						if (result == DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS)
						{
							result = ErrorCode;
						}
					}
					catch
					{
						result = DraveFen.SDK.DraveFenIO.ERROR_CODES.ERROR_RETRIEVING_LOGS;
					}
					// Logging is stopped only on a live device with bit 1 of header byte 3 set and
					// keepLogging off.
					if (!FromFile && (HeaderBytes[3] & 2) > 0 && !keepLogging)
					{
						StopLogging(device, profile, false);
					}
				}
				else
				{
					// A download with no readings overrides any earlier result with NO_READINGS.
					result = DraveFen.SDK.DraveFenIO.ERROR_CODES.NO_READINGS;
				}
			}
			// An invalid format version overrides every earlier result.
			if (!IsValidRegister(FormatVersion))
			{
				result = DraveFen.SDK.DraveFenIO.ERROR_CODES.FORMAT_VERSION;
			}
			return result;
		}
	}
}
