/*
 * Works out how many readings a logger's memory holds and when they were taken, and updates its
 * battery and checksum bytes. ReadConfigFromMemory loads the write, start and end pointers from
 * RawData and trims the end index to whole pages. UpdateReadingCount uses those pointers and the
 * LTStatus bits to split the log into prestart and started readings, sets the wrap flags, and
 * calls ApplyProductInfo. ApplyProductInfo reads the last reading time, applies time zone and
 * clock offset, and steps back by whole log intervals for earlier times. StoreProductInfo
 * estimates remaining battery from elapsed days, and LoadProductInfo fills fixed defaults for a
 * single temperature sensor.
 */
using System;
using System.Linq;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
	internal partial class AlertSettingsMapper : CalibrationReaderBase
	{
		/// <summary>
		/// Each branch below sets only the counts it owns. Afterwards, Connected marks the prestart
		/// log as wrapped and Locked marks the main log as wrapped.
		/// </summary>
		internal override void UpdateReadingCount(FirmwareProfile profile, ref ProductInfo info)
		{
			// Clamping keeps every formula below within the page-trimmed end of the log.
			if (this.WritePointer > this.EndIndex)
			{
				this.WritePointer = this.EndIndex;
			}
			uint num = profile.ReadingSize[1];
			// Readings per 256-byte page, the same value ReadConfigFromMemory rounds EndIndex to:
			// a size of 2 gives (256 - 2) / 2 = 127. A ReadingSize[1] of 0 throws here, and a size
			// above 128 gives 0, which makes the modulo below throw.
			uint num2 = (0x100U - num) / num;
			// Busy means every reading is prestart, so StartPointer is reset to 0 and no started
			// readings are reported.
			if (this.LTStatus.HasFlag(StatusFlags.Busy))
			{
				if (this.LTStatus.HasFlag(StatusFlags.Connected))
				{
					// In a wrapped log, a pointer at 0 or on a page boundary means every slot up
					// to EndIndex holds a reading.
					if (this.WritePointer == 0U)
					{
						info.NumPrestartReadings = this.EndIndex;
					}
					else if (this.WritePointer % num2 == 0U)
					{
						info.NumPrestartReadings = this.EndIndex;
					}
					else
					{
						// The log has wrapped into a partly filled last page. Only the readings in
						// that page count past the last full page. With EndIndex 1270, num2 127
						// and WritePointer 300, this gives 1270 - 127 + 46 = 1189.
						info.NumPrestartReadings = this.EndIndex - num2 + this.WritePointer % num2;
					}
				}
				else
				{
					// Unwrapped, the readings run from 0 up to WritePointer.
					info.NumPrestartReadings = this.WritePointer;
				}
				this.StartPointer = 0U;
				info.NumStartedReadings = 0U;
			}
			else if (this.StartPointer == 0U && !this.LTStatus.HasFlag(StatusFlags.Connected))
			{
				// No start pointer and an unwrapped prestart log: every reading is counted as
				// started, using the wrapped formula when Locked is set.
				if (this.LTStatus.HasFlag(StatusFlags.Locked))
				{
					if (this.WritePointer == 0U)
					{
						info.NumStartedReadings = this.EndIndex;
					}
					else if (this.WritePointer % num2 == 0U)
					{
						info.NumStartedReadings = this.EndIndex;
					}
					else
					{
						info.NumStartedReadings = this.EndIndex - num2 + this.WritePointer % num2;
					}
				}
				else
				{
					info.NumStartedReadings = this.WritePointer;
				}
				info.NumPrestartReadings = 0U;
			}
			else if (this.StartPointer == 0U && this.LTStatus.HasFlag(StatusFlags.Connected) && this.LTStatus.HasFlag(StatusFlags.Locked))
			{
				// A WritePointer of 0 also lands here, because 0 % num2 is 0, and gives EndIndex.
				if (this.WritePointer % num2 == 0U)
				{
					info.NumStartedReadings = this.EndIndex;
				}
				else
				{
					info.NumStartedReadings = this.EndIndex - num2 + this.WritePointer % num2;
				}
				info.NumPrestartReadings = 0U;
			}
			else if (this.StartPointer == 0U && this.LTStatus.HasFlag(StatusFlags.Connected) && !this.LTStatus.HasFlag(StatusFlags.Locked))
			{
				info.NumOfReadings = this.WritePointer;
				uint num3 = this.WritePointer % num2;
					// The wrapped prestart log loses the unused tail of the current page. With
					// EndIndex 1270, WritePointer 300 and num2 127, the remainder is 46, so
					// prestart = 1270 - 300 - 81 = 889.
					info.NumPrestartReadings = this.EndIndex - this.WritePointer - ((num3 == 0U) ? 0U : (num2 - num3));
			}
			else if (this.LTStatus.HasFlag(StatusFlags.Locked))
			{
				// A nonzero StartPointer with Locked set means the started log has wrapped over
				// every prestart reading.
				if (this.WritePointer % num2 == 0U)
				{
					info.NumStartedReadings = this.EndIndex;
				}
				else
				{
					info.NumStartedReadings = this.EndIndex - num2 + this.WritePointer % num2;
				}
				info.NumPrestartReadings = 0U;
			}
			else
			{
				// These are the unused slots left on the current page: a num4 of 46 with num2 127
				// leaves 81 slots that are not counted as prestart.
				uint num4 = this.WritePointer % num2;
				// Unwrapped started log: StartPointer 100 and WritePointer 300 give 200 started
				// readings, and when Connected, 1270 - 200 - 81 = 989 prestart readings.
				if (this.WritePointer > this.StartPointer)
				{
					info.NumStartedReadings = this.WritePointer - this.StartPointer;
					if (this.LTStatus.HasFlag(StatusFlags.Connected))
					{
							info.NumPrestartReadings = this.EndIndex - info.NumStartedReadings - ((num4 == 0U) ? 0U : (num2 - num4));
					}
					else
					{
						info.NumPrestartReadings = this.StartPointer;
					}
				}
				else if (this.WritePointer == this.StartPointer || this.StartPointer / num2 == this.WritePointer / num2)
				{
					// The writer is back on StartPointer's page, so the started log fills the
					// buffer and no prestart readings remain.
					info.NumStartedReadings = this.EndIndex - num2 + this.WritePointer % num2;
					info.NumPrestartReadings = 0U;
				}
				else
				{
					// Writing has wrapped past EndIndex: EndIndex 1270, StartPointer 500 and
					// WritePointer 300 give 1270 - 500 + 300 = 1070 started readings and 500 - 300
					// - 81 = 119 prestart readings.
					info.NumStartedReadings = this.EndIndex - this.StartPointer + this.WritePointer;
					info.NumPrestartReadings = this.StartPointer - this.WritePointer - ((num4 == 0U) ? 0U : num2 - num4);
				}
			}
			// The wrap flags are only ORed in and never cleared here.
			if (this.LTStatus.HasFlag(StatusFlags.Connected))
			{
				ProductInfo product;
				(product = info).ReadingsFlag = (product.ReadingsFlag | READING_FLAGS.WRAPPED_PRESTART_LOG);
			}
			if (this.LTStatus.HasFlag(StatusFlags.Locked))
			{
				ProductInfo product;
				(product = info).ReadingsFlag = (product.ReadingsFlag | READING_FLAGS.WRAPPED_MAIN_LOG);
			}
			ProductInfo product2;
			(product2 = info).NumOfReadings = (product2.NumPrestartReadings + info.NumStartedReadings);
			// The reading times depend on the counts set above, so this call comes last.
			this.ApplyProductInfo(profile, ref info);
		}

		/// <summary>
		/// Only LastReading is read from memory. FirstReading and RecordStart are stepped back from
		/// it, and the stored first time is used only to repair an implausible last time. With no
		/// readings, none of these times are written.
		/// </summary>
		internal override void ApplyProductInfo(FirmwareProfile profile, ref ProductInfo info)
		{
			DateTime firstReading = DateTime.MinValue;
			DateTime lastReading = DateTime.MinValue;
			this.SleepStart = this.CanConfigure(profile);
			this.AdjustClockOffset(info);
			if (info.NumOfReadings > 0U)
			{
				if (this.FirmwareVersion == 4)
				{
					// Firmware 4 stores a byte-reversed 32-bit count of seconds since
					// ProductTimeStart. The second element of the range is passed to GetRange as a
					// length.
					TimeSpan t = TimeSpan.FromSeconds((double)ByteConverter.ToUInt32(ByteConverter.ReverseBytes(this.DataBuffer.GetRange(Convert.ToInt32(profile.LastReadingTimeRange[0]), Convert.ToInt32(profile.LastReadingTimeRange[1])).ToArray<byte>())));
					lastReading = this.ProductTimeStart + t;
					if (info.NumStartedReadings > 0U)
					{
						firstReading = this.ProductTimeStart + TimeSpan.FromSeconds((double)ByteConverter.ToUInt32(ByteConverter.ReverseBytes(GetByteRange(profile.FirstReadingTimeRange[0], profile.FirstReadingTimeRange[1], this.ExtendedRawData))));
					}
				}
				else
				{
					lastReading = ByteConverter.ToDateTime(this.RawData.GetRange(Convert.ToInt32(profile.LastReadingTimeRange[0]), Convert.ToInt32(profile.LastReadingTimeRange[1])));
					if (info.NumStartedReadings > 0U)
					{
						firstReading = ByteConverter.ToDateTime(this.RawData.GetRange(Convert.ToInt32(profile.FirstReadingTimeRange[0]), Convert.ToInt32(profile.FirstReadingTimeRange[1])));
					}
				}
				// The last time is rebuilt from the first when the first is over 20000 hours past
				// ProductTimeStart, the log is not Locked, the two differ by over 2500 days, and
				// the first is at most 20 hours ahead. Ten started readings at 300000 ms place the
				// last time 2700 s later. With no started readings, firstReading stays MinValue
				// and this check fails.
				if (firstReading > this.ProductTimeStart + TimeSpan.FromHours(20000.0) && !this.LTStatus.HasFlag(StatusFlags.Locked) && (firstReading > lastReading + TimeSpan.FromDays(2500.0) || firstReading < lastReading - TimeSpan.FromDays(2500.0)) && firstReading < DateTime.UtcNow + TimeSpan.FromHours(20.0))
				{
					lastReading = firstReading + TimeSpan.FromSeconds((double)Convert.ToInt32(((long)((ulong)info.NumStartedReadings) - 1L) * (long)((ulong)info.LogInterval / 1000U)));
				}
				// A missing time falls back to ProductTimeStart and skips the time zone step.
				if (lastReading == DateTime.MinValue)
				{
					lastReading = this.ProductTimeStart;
				}
				else if (this.FirmwareVersion != 4)
				{
					// Subtracts TimeZone minutes, less 60 when the daylight flag is set: a
					// TimeZone of 120 with daylight subtracts 60 minutes.
					lastReading -= TimeSpan.FromMinutes((double)(((long)info.TimeZone) - (info.DeviceFlags.HasFlag(DEVICE_FLAGS.TIMEZONE_DAYLIGHT) ? 60L : 0L)));
				}
				lastReading += new TimeSpan(0, 0, this.timeOffsetSeconds);
				info.LastReading = lastReading;
				if (info.NumOfReadings > 1U)
				{
					// LogInterval is in milliseconds, truncated to whole seconds, so 1500 ms
					// counts as 1 s. Five readings at 60000 ms put the first reading 4 minutes
					// before the last. Convert.ToInt32 throws OverflowException past Int32
					// seconds.
					firstReading = lastReading - new TimeSpan(0, 0, Convert.ToInt32(((long)((ulong)info.NumOfReadings) - 1L) * (long)((ulong)info.LogInterval / 1000U)));
				}
				else
				{
					firstReading = lastReading;
				}
				info.FirstReading = firstReading;
				if (info.NumStartedReadings > 0U)
				{
					// Only started readings are stepped over, so RecordStart is never earlier than
					// FirstReading.
					info.RecordStart = lastReading - new TimeSpan(0, 0, Convert.ToInt32(((long)((ulong)info.NumStartedReadings) - 1L) * (long)((ulong)info.LogInterval / 1000U)));
				}
			}
		}

		/// <summary>
		/// Recomputes the remaining battery byte, then clears the flags word and rewrites the
		/// checksum. Battery bytes are scaled by 10, so a byte of 95 becomes 950.
		/// </summary>
		internal override void StoreProductInfo(FirmwareProfile profile, ProductInfo info, bool overwrite = false)
		{
			ushort num = Convert.ToUInt16(this.RawData[Convert.ToInt32(profile.BatteryRemainingRange[0])] * 10m);
			ushort num2 = Convert.ToUInt16(this.RawData[Convert.ToInt32(profile.BatteryInitialRange[0])] * 10m);
			// An initial value of 0 or 2550 (byte 255) is treated as unset. It is seeded from the
			// remaining value, and the start command is rebuilt and written as two swapped bytes.
			if (num2 == 0 || num2 == 2550)
			{
				if (num != 0)
				{
					num2 = num;
					this.WriteByte(profile.BatteryInitialRange[0], (byte)(num / 10));
					byte[] array = ByteConverter.SwapBytes(this.BuildStartCommand(profile, true).ToArray<byte>());
					this.WriteByte(profile.StartCommandRange[0], array[0]);
					this.WriteByte(profile.StartCommandRange[0] + 1U, array[1]);
				}
			}
			DateTime dateTime = this.DecodeDate(ByteConverter.ToUInt32(ByteConverter.ReverseBytes(GetByteRange(profile.BatteryDateRange[0], profile.BatteryDateRange[1], this.RawData))));
			// The date is tried byte-reversed first and then as stored. It must be set, no more
			// than a day ahead and not before ProductTimeStart; otherwise the method returns
			// without writing anything further.
			if (dateTime == DateTime.MinValue || dateTime > DateTime.UtcNow + TimeSpan.FromDays(1.0) || dateTime < this.ProductTimeStart)
			{
				dateTime = this.DecodeDate(ByteConverter.ToUInt32(GetByteRange(profile.BatteryDateRange[0], profile.BatteryDateRange[1], this.RawData)));
			}
			if (dateTime == DateTime.MinValue || dateTime > DateTime.UtcNow + TimeSpan.FromDays(1.0) || dateTime < this.ProductTimeStart)
			{
				return;
			}
			double num3 = ByteConverter.ToUInt32(ByteConverter.ReverseBytes(GetByteRange(profile.BatteryDrainRange[0], profile.BatteryDrainRange[1], this.RawData)));
			// A raw drain of 0 or 65535 uses the default of 0.576 per day; any other raw value is
			// in thousandths.
			if (num3 == 0.0 || num3 == 65535.0)
			{
				num3 = 0.576;
			}
			else
			{
				num3 /= 1000.0;
			}
			DateTime dateTime2 = this.GetBaseDate(profile);
			// Counting starts from the later of the two dates. If GetBaseDate returns MinValue it
			// is kept, and the check below then skips the battery write.
			if (dateTime != DateTime.MinValue && dateTime2 != DateTime.MinValue && dateTime2 < dateTime)
			{
				dateTime2 = dateTime;
			}
			double num4 = 0.0;
			num4 = (DateTime.UtcNow - dateTime2).TotalDays;
			double num6 = num4 * num3;
			byte b = 0;
			double num7 = 0.0;
			if (num2 != 0)
			{
				if (dateTime2 > DateTime.MinValue)
				{
					// With 950 initial, 100 days and 0.576 per day: 950 - 57.6 = 892.4, written as
					// byte 89. The floor of 10 keeps the byte at 1 or more, and Math.Round rounds
					// halves to even.
					num7 = (double)num2 - num6;
					if (num7 < 10.0)
					{
						num7 = 10.0;
					}
					b = Convert.ToByte(Math.Round(num7 / 10.0));
					this.WriteByte(profile.BatteryRemainingRange[0], b);
				}
			}
			// The checksum is computed only after the battery and flags writes above.
			this.WriteWord(profile.ClearFlagsRange[0], 0, false);
			this.WriteWord(profile.ChecksumRange[0], this.ComputeChecksum(profile, true), false);
		}

		/// <summary>
		/// Replaces the sensors with one temperature sensor whose rated range and limits both come
		/// from the device temperature limits, fills the defaults, then calls the one-argument
		/// ApplyProductInfo.
		/// </summary>
		protected override void LoadProductInfo(ref ProductInfo info)
		{
			info.Sensors.Clear();
			info.Sensors.Add(new ProductSensor()
			{
				DeviceType = SENSOR_TYPE.TEMPERATURE,
				Identifier = 0,
				NumDecimalPoints = 2,
				MaxConsecAlertDelay = 255,
				MaxNonConsecAlertDelay = 255,
				MeasurementUnits = SENSOR_SCALE.CELSIUS,
				UpperRated = (int)this.UpperTempLimit,
				LowerRated = (int)this.LowerTempLimit,
				UpperLimit = (int)this.UpperTempLimit,
				LowerLimit = (int)this.LowerTempLimit,
				SensorFlags = (SENSOR_FLAGS.ACTIVE | SENSOR_FLAGS.CAN_ALERT | SENSOR_FLAGS.CAN_CLEAR_ALERT)
			});
			info.DeviceType = this.DeviceID;
			info.DeviceModel = this.DeviceModel;
			info.ProductID = this.ProductName;
			info.MaxChannelInfo = this.ChannelInfoBytes;
			info.MaxUserInfo = this.UserInfoBytes;
			info.MaxPassword = this.PasswordBytes;
			info.MaxDurationLimit = 255U;
			info.MaxStartDelay = 16777214U;
			info.MinLogInterval = this.MinLogInterval;
			info.MaxLogInterval = this.MaxLogInterval;
			info.MaxRecordDelay = this.MaxRecordDelay;
			// 127 readings are held back from MaxBuffer, the page size that ReadConfigFromMemory
			// uses when ReadingSize[1] is 2.
			info.MaxReadings = this.MaxBuffer - 127U;
			info.NumReadingsConfig = 8000U;
			info.MaxNumberSensors = 3;
			info.Battery = 1000;
			info.BatteryVoltage = 300;
			info.DaysRemainLife = -1;
			// Milliseconds, as ApplyProductInfo expects: 300000 is 5 minutes.
			info.LogInterval = 300000U;
			info.StartMethod = START_METHOD.BUTTON;
			info.StartMethodSupported = START_METHOD.BUTTON | START_METHOD.DATE_TIME;
			info.DeviceFlags = DEVICE_FLAGS.CAN_PASSWORD_DOWNLOAD;
			info.ExtraFlags = EXTRA_FLAGS.FIXED_CELL;
			info.AlertControl[0] = ALERT_CONTROL.UPPER_ALARM;
			info.AlertThreshold[0] = 60.0;
			info.AlertThreshold[1] = -20.0;
			info.PDFInfo = new PDFInfo();
			info.PDFInfo.FileControl = USB_FILE_CONTROL.PDF;
			info.PDFInfo.PDFExtraFlags = PDF_EXTRA_FLAGS.PDF_IS_CONFIG_TZ;
			this.ApplyProductInfo(ref info);
		}

		internal override void ApplyFirmwareLimits()
		{
			this.MaxTransmit = 58;
			this.MaxReceive = 58;
		}

		/// <summary>
		/// Each pointer is a byte-reversed 32-bit value read from the profile range named beside
		/// it.
		/// </summary>
		internal override void ReadConfigFromMemory(FirmwareProfile profile)
		{
			this.WritePointer = ByteConverter.ToUInt32(ByteConverter.ReverseBytes(GetByteRange(profile.ExtendedFlagRange[0], profile.ExtendedFlagRange[1], this.RawData)));
			this.ReadingsTotal = ByteConverter.ToUInt32(ByteConverter.ReverseBytes(GetByteRange(profile.StartIndexRange[0], profile.StartIndexRange[1], this.RawData)));
			this.EndIndex = ByteConverter.ToUInt32(ByteConverter.ReverseBytes(GetByteRange(profile.EndIndexRange[0], profile.EndIndexRange[1], this.RawData)));
			this.ReadingsWritten = ByteConverter.ToUInt32(ByteConverter.ReverseBytes(GetByteRange(profile.ReadingsWrittenRange[0], profile.ReadingsWrittenRange[1], this.RawData)));
			this.StartPointer = ByteConverter.ToUInt32(ByteConverter.ReverseBytes(GetByteRange(profile.ReadingLimitRange[0], profile.ReadingLimitRange[1], this.RawData)));
			// EndIndex is capped before it is rounded down to whole pages, so it stays within
			// MaxBuffer: 1300 with 127 readings per page becomes 1270.
			if (this.EndIndex > this.MaxBuffer)
			{
				this.EndIndex = this.MaxBuffer;
			}
			// Equal to num2 in UpdateReadingCount: 256 / 2 - 1 = 127.
			uint num = 256U / (uint)profile.ReadingSize[1] - 1U;
			if (this.EndIndex % num > 0U)
			{
				this.EndIndex = this.EndIndex / num * num;
			}
		}
	}
}
