/*
 * Stages changes in the device's memory image and reads records back out of it. WriteMemory first
 * stops logging, then stages primary or secondary user-memory blocks, end and read pointers and
 * the checksum through WriteToBuffer and SetBufferByte, and sends them with WriteChangedBlocks.
 * Only after a successful send does it copy the memory into PrimaryMemory or SecondaryMemory, so
 * later layout math uses the new block counts. The other helpers stage the password, user info and
 * code page, convert one sensor's thresholds between scales, and rebuild daySummary from a
 * circular table in RawData.
 */
using DraveFen.SDK.DraveFenIO;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
namespace Devices
{
	internal abstract partial class CalibrationReaderBase : DeviceBase
	{
        /// <summary>
        /// The base behaviour forwards straight to the device's own status request, and derived
        /// readers may override it.
        /// </summary>
        internal virtual DraveFen.SDK.DraveFenIO.ERROR_CODES ReadDeviceStatus(SerialDeviceBase device, FirmwareProfile profile)
        {
            return device.RequestStatus();
        }

		internal virtual ERROR_CODES StopLogging(SerialDeviceBase device, FirmwareProfile profile, bool force = false)
		{
			// Once the flag is set, repeated calls return SUCCESS without any device traffic.
			if (this.StoppedLogging)
			{
				return ERROR_CODES.SUCCESS;
			}
			// Nothing is sent unless the cached LTStatus has Reserved set. In that case
			// StoppedLogging stays false and the method falls through to FAILURE.
			if (this.LTStatus.HasFlag(StatusFlags.Reserved))
			{
				if (this.LTStatus.HasFlag(StatusFlags.Busy) || this.LTStatus.HasFlag(StatusFlags.Paused))
				{
					byte[] value = device.ReadData(0, 2);
                    // Compares two unsigned values sliced from the reply. If the second value is
                    // below 2, the subtraction wraps to a large number, so the comparison is false
                    // and no wait happens.
                    if (ByteConverter.ToUInt32(ArrayExtensions.Slice<byte>(value, 7, 9)) > ByteConverter.ToUInt32(ArrayExtensions.Slice<byte>(value, 11, 13)) - 2u)
					{
						bool gettingStatisticsSuccess = this.BuildOutputBuffer(device, profile, false);
						long num = 0L;
						// This takes the 3-byte value at offset 14 of the freshly built DataBuffer
						// minus the low 24 bits of the 4-byte value at offset 10. For example,
						// 0x000105 minus (0x01000103 & 0xFFFFFF, which is 0x000103) gives 2, so
						// there is no wait.
						num = (long)ByteConverter.ToUInt32(this.DataBuffer.GetRange(14, 3).ToArray()) - (long)(ByteConverter.ToUInt32(this.DataBuffer.GetRange(10, 4).ToArray()) & 16777215u);
						if (num == 0 || num == 1)
						{
							// A difference of 0 sleeps 1 s and a difference of 1 sleeps 2 s before
							// the stop is sent.
							Thread.Sleep(Convert.ToInt32((num + 1L) * 1000L));
						}
					}
				}
				// Firmware above 1 or revision above 2 sends the combined flag byte as an
				// acknowledge. Older units rewrite header byte 4 instead.
				if (this.FirmwareVersion > 1 || this.RevisionMajor > 2)
				{
					byte b = Convert.ToByte(StatusFlags.Ready | StatusFlags.Busy | StatusFlags.Error | StatusFlags.Reserved);
					if (!device.SendAck(profile.StatusAddress[0], b, false))
					{
						this.ErrorDetails = ResourceStrings.GetString(2871);
						return ERROR_CODES.COMMS_ERROR;
					}
					this.StoppedLogging = true;
				}
				else
				{
					// Clears exactly the four flag bits that the newer path sends, and keeps the
					// rest of header byte 4.
					byte b = Convert.ToByte((int)this.HeaderBytes[4] & ~Convert.ToByte(StatusFlags.Ready | StatusFlags.Busy | StatusFlags.Error | StatusFlags.Reserved));
					this.ErrorCode = this.WriteByteAt(device, b, profile.StatusAddress[0]);
					if (this.ErrorCode != ERROR_CODES.SUCCESS)
					{
						this.ErrorDetails = ResourceStrings.GetString(2871);
						return this.ErrorCode;
					}
					this.StoppedLogging = true;
				}
			}
            if (this.StoppedLogging)
            {
                return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
            }
            return DraveFen.SDK.DraveFenIO.ERROR_CODES.FAILURE;
		}

        internal ERROR_CODES WriteMemory(SerialDeviceBase device, FirmwareProfile profile, ref SDKMemory memory, bool toSecondary = false)
        {
            // Firmware 1 with a format version below 4 is rejected before any device traffic.
            if (this.FirmwareVersion == 1)
            {
                if (this.FormatVersion < 4)
                {
                    return ERROR_CODES.FORMAT_VERSION;
                }
            }
            // Logging is stopped before anything is staged. Its return value does not stop the
            // write.
            this.StopLogging(device, profile, false);
            // On the first allocation of either region, the current end pointer is saved. The
            // saved value is the baseline that every later end pointer is computed from.
            if (!this.PrimaryMemory.MemoryAllocated && !this.SecondaryMemory.MemoryAllocated && memory.ByteData.Count > 0)
            {
                ushort num = (ushort)ByteConverter.ToUInt32(this.GetByteRange(profile.EndPointerAddress[0], profile.EndPointerAddress[1], this.RawData));
                this.WriteToBuffer(profile.SavedEndPointerAddress[0], num, false);
            }
            ushort num2 = (ushort)ByteConverter.ToUInt32(this.GetByteRange(profile.SavedEndPointerAddress[0], profile.SavedEndPointerAddress[1], this.RawData));
            if (memory.ByteData.Count == 0)
            {
                if (toSecondary)
                {
                    // After secondary is freed, only primary blocks shorten the log. With a saved
                    // end of 1000, a record size of 4 (64 records per block) and 2 primary blocks,
                    // the new end is 1000 - 128 = 872.
                    byte[] buffer = ByteConverter.GetBytes(num2 - this.RawData[Convert.ToInt32(profile.PrimaryBlockCountAddress[0])] * (256u / profile.RecordLayout[1]), false);
                    if (this.PrimaryMemory.MemoryAllocated)
                    {
                        // Primary normally sits directly before secondary, with both ending at
                        // MemorySize. Once secondary is gone, primary is rewritten so it ends at
                        // MemorySize.
                        uint memorySize = this.MemorySize - this.PrimaryMemory.BlockCount * 256u;
                        this.WriteToBuffer(memorySize, this.PrimaryMemory.ByteData.ToArray());
                    }
                    this.WriteToBuffer(profile.EndPointerAddress[0], buffer);
                    this.SetBufferByte(profile.SecondaryBlockCountAddress[0], 0);
                }
                else
                {
                    // Freeing primary needs no data move, because secondary already ends at
                    // MemorySize.
                    byte[] buffer2 = ByteConverter.GetBytes(num2 - this.RawData[Convert.ToInt32(profile.SecondaryBlockCountAddress[0])] * (256u / profile.RecordLayout[1]), false);
                    this.WriteToBuffer(profile.EndPointerAddress[0], buffer2);
                    this.SetBufferByte(profile.PrimaryBlockCountAddress[0], 0);
                }
            }
            else
            {
                memory.MemoryAllocated = true;
                // Block count is the byte count rounded up to 256 with 0xFF padding. For example,
                // 600 bytes become 3 blocks, with 168 padding bytes added to reach 768. The
                // caller's memory object is changed in place.
                if (memory.ByteData.Count % 256 == 0)
                {
                    memory.BlockCount = Convert.ToUInt32(memory.ByteData.Count / 256);
                }
                else
                {
                    memory.BlockCount = Convert.ToUInt32(memory.ByteData.Count / 256) + 1u;
                    int paddedSize = Convert.ToInt32(memory.BlockCount * 256u);
                    int count = memory.ByteData.Count;
                    while (count < paddedSize)
                    {
                        memory.ByteData.Add(255);
                        count++;
                    }
                }
                // Caps the region at 15 blocks (3840 bytes) and silently drops the excess data.
                if (memory.BlockCount > 15)
                {
                    memory.BlockCount = 15u;
                    memory.ByteData = memory.ByteData.GetRange(0, Convert.ToInt32(memory.BlockCount * 256u));
                }
                List<byte> list = new List<byte>();

                uint num3;
                if (toSecondary)
                {
                    if (this.PrimaryMemory.MemoryAllocated)
                    {
                        list.AddRange(this.PrimaryMemory.ByteData);
                    }
                    list.AddRange(memory.ByteData);
                    // Primary and then secondary are written as one run that ends at MemorySize.
                    // With MemorySize 32768, 2 primary blocks and 3 new secondary blocks, the run
                    // starts at 32768 - 512 - 768 = 31488.
                    num3 = this.MemorySize - this.PrimaryMemory.BlockCount * 256u - memory.BlockCount * 256u;
                    this.SetBufferByte(profile.SecondaryBlockCountAddress[0], (byte)memory.BlockCount);
                }
                else
                {
                    list.AddRange(memory.ByteData);
                    if (this.SecondaryMemory.MemoryAllocated)
                    {
                        list.AddRange(this.SecondaryMemory.ByteData);
                    }
                    num3 = this.MemorySize - this.SecondaryMemory.BlockCount * 256u - memory.BlockCount * 256u;
                    this.SetBufferByte(profile.PrimaryBlockCountAddress[0], (byte)memory.BlockCount);
                }
                this.WriteToBuffer(num3, list.ToArray());
                // The new end is the saved end minus both block counts (taken from PendingData)
                // times records per block. For example, 1000 - (2 + 3) * 64 = 680.
                byte[] array = ByteConverter.GetBytes(num2 - (uint)((this.PendingData[Convert.ToInt32(profile.PrimaryBlockCountAddress[0])] + this.PendingData[Convert.ToInt32(profile.SecondaryBlockCountAddress[0])]) * (long)(ulong)(256u / profile.RecordLayout[1])), false);
                this.WriteToBuffer(profile.EndPointerAddress[0], array);
                // Computes the read-pointer ceiling as end - (end * recordSize / 256 + 2). For an
                // end of 680 and a record size of 4, that is 680 - (10 + 2) = 668, and any larger
                // read pointer is clamped down to it.
                ushort num4 = (ushort)(ByteConverter.ToUInt32(array) - (Convert.ToUInt32(ByteConverter.ToUInt32(array) * profile.RecordLayout[1] / 256u) + 2u));
                if (ByteConverter.ToUInt32(this.GetByteRange(profile.ReadPointerAddress[0], profile.ReadPointerAddress[1], this.RawData)) > num4)
                {
                    this.WriteToBuffer(profile.ReadPointerAddress[0], ByteConverter.GetBytes(num4, false));
                }
            }
            // The checksum covers the response image after all the staging above. A checksum
            // address of 0 means the profile has no checksum. The two bytes are stored high byte
            // first.
            byte[] value = ByteConverter.ComputeChecksum(this.ReadResponse(profile, true).ToArray());
            if (profile.ChecksumAddress[0] != 0u)
            {
                this.WriteToBuffer(profile.ChecksumAddress[0], (ushort)((value[0] << 8) + value[1]), false);
            }
            this.ErrorCode = this.WriteChangedBlocks(device, profile);
            // On a failed send, the cached memory objects keep their old layout.
            if (this.ErrorCode == ERROR_CODES.SUCCESS)
            {
                if (toSecondary)
                {
                    this.SecondaryMemory = ByteConverter.DeepCopy<SDKMemory>(memory);
                }
                else
                {
                    this.PrimaryMemory = ByteConverter.DeepCopy<SDKMemory>(memory);
                }
            }
            return this.ErrorCode;
        }

		protected virtual void OnConfigure(FirmwareProfile profile, ProductInfo productInfo, DraveFenHandle handle)
		{
		}

		/// <summary>
		/// Only the first sensor is changed. Units are set first, then all six thresholds are
		/// converted from oldScale to newScale with 3 passed to every conversion.
		/// </summary>
		protected void ConvertSensorUnits(ref ProductInfo productInfo, SENSOR_SCALE newScale, SENSOR_SCALE oldScale)
		{
			productInfo.Sensors[0].MeasurementUnits = newScale;
			productInfo.Sensors[0].LowerAlert = SensorMath.ConvertTemperature(productInfo.Sensors[0].LowerAlert, oldScale, newScale, 3);
			productInfo.Sensors[0].LowerLimit = SensorMath.ConvertTemperature(productInfo.Sensors[0].LowerLimit, oldScale, newScale, 3);
			productInfo.Sensors[0].LowerRated = SensorMath.ConvertTemperature(productInfo.Sensors[0].LowerRated, oldScale, newScale, 3);
			productInfo.Sensors[0].UpperAlert = SensorMath.ConvertTemperature(productInfo.Sensors[0].UpperAlert, oldScale, newScale, 3);
			productInfo.Sensors[0].UpperLimit = SensorMath.ConvertTemperature(productInfo.Sensors[0].UpperLimit, oldScale, newScale, 3);
			productInfo.Sensors[0].UpperRated = SensorMath.ConvertTemperature(productInfo.Sensors[0].UpperRated, oldScale, newScale, 3);
		}

		protected void WriteUserInfo(FirmwareProfile profile, ProductInfo productInfo, DraveFenHandle handle, bool skipPassword)
		{
			if (!skipPassword)
			{
				List<byte> list;
				// Firmware below 6 and 9 through 11 encode with the product's code page. Versions
				// 6 through 8 and 12 and above use UTF-8.
				if (this.FirmwareVersion < 6 || (int)this.FirmwareVersion > 8 && (int)this.FirmwareVersion < 12)
				{
					list = new List<byte>(Encoding.GetEncoding(Convert.ToInt32(productInfo.CodePage)).GetBytes(productInfo.Password));
				}
				else
				{
					list = new List<byte>(Encoding.UTF8.GetBytes(productInfo.Password));
				}
				// A zero terminator is added only when the encoded text is shorter than the
				// maximum. Text at or above the maximum is written as is, with no terminator and
				// no truncation here.
				if ((long)list.Count < (long)((ulong)handle.Product.MaxPassword))
				{
					list.Add(0);
				}
				this.WriteToBuffer(profile.PasswordAddress[0], list.ToArray());
			}
			List<byte> list2;
			if (this.FirmwareVersion < 6 || (int)this.FirmwareVersion > 8 && (int)this.FirmwareVersion < 12)
			{
				list2 = new List<byte>(Encoding.GetEncoding(Convert.ToInt32(productInfo.CodePage)).GetBytes(productInfo.UserInfo));
			}
			else
			{
				list2 = new List<byte>(Encoding.UTF8.GetBytes(productInfo.UserInfo));
			}
			// The same terminator rule is applied to user info against MaxUserInfo.
			if ((long)list2.Count < (long)((ulong)handle.Product.MaxUserInfo))
			{
				list2.Add(0);
			}
			this.WriteToBuffer(profile.UserInfoAddress[0], list2.ToArray());
			// The code page byte is stored even when the text was encoded as UTF-8.
			byte b = ByteConverter.CodePageToByte(Convert.ToInt32(productInfo.CodePage));
			this.SetBufferByte(profile.CodePageAddress[0], b);
		}

		protected virtual void UpdateProductInfo(FirmwareProfile profile, ref ProductInfo productInfo)
		{
		}

		protected void ReadDayStats(FirmwareProfile profile, DACONTROL_FLAGS flags)
		{
			// Each call replaces the previous summary. A zero count leaves it empty without
			// setting an error.
			this.daySummary = new TridDaySummary();
			this.daySummary.NumberDayStats = this.RawData[Convert.ToInt32(profile.DayStatsCountAddress[0])];
			if (this.daySummary.NumberDayStats > 30)
			{
				this.daySummary.NumberDayStats = 30;
			}
			if (this.daySummary.NumberDayStats == 0)
			{
				return;
			}
			if (this.daySummary.NumberDayStats > 30)
			{
				this.ErrorCode = ERROR_CODES.ERROR_GETTING_DAYSTATS;
				return;
			}
			try
			{
				byte b = this.RawData[Convert.ToInt32(profile.DayStatsIndexAddress[0])];
				// Any out-of-range index falls back to slot 0.
				if (b > 29)
				{
					b = 0;
				}
				// The index selects the starting slot as base + index * stride. Records are then
				// read from that slot toward slot 0.
				int num = Convert.ToInt32(profile.DayStatsAddress[0] + Convert.ToUInt32((int)b * profile.DayStatsAddress[1]));
				ushort num2 = 0;
				while ((int)num2 < this.daySummary.NumberDayStats)
				{
					SENSOR_SCALE sENSOR_SCALE = SENSOR_SCALE.CELSIUS;
					// The flag decides which scale the stored temperatures are read as. Values are
					// converted to SelectedScale only when the two differ, and the ±199.9
					// sentinels are left untouched.
					if (flags.HasFlag(DACONTROL_FLAGS.DISPLAY_FAHRENHEIT))
					{
						sENSOR_SCALE = SENSOR_SCALE.FAHRENHEIT;
					}
					// Selects the parser variant for RevisionMajor above 1 or firmware 8.
					bool version6almostStats = this.RevisionMajor > 1 || this.FirmwareVersion == 8;
					TridDayStats tridDayStats = ByteConverter.ParseDayStats(this.RawData.GetRange(num, 8).ToArray(), version6almostStats);
					if (tridDayStats.PeriodMaxTemp != -199.9 && tridDayStats.PeriodMaxTemp != 199.9 && this.SelectedScale != SENSOR_SCALE.CELSIUS && sENSOR_SCALE == SENSOR_SCALE.CELSIUS)
					{
						tridDayStats.PeriodMaxTemp = SensorMath.ConvertTemperature(tridDayStats.PeriodMaxTemp, SENSOR_SCALE.CELSIUS, this.SelectedScale, 3);
					}
					if (tridDayStats.PeriodMaxTemp != -199.9 && tridDayStats.PeriodMaxTemp != 199.9 && this.SelectedScale != SENSOR_SCALE.FAHRENHEIT && sENSOR_SCALE == SENSOR_SCALE.FAHRENHEIT)
					{
						tridDayStats.PeriodMaxTemp = SensorMath.ConvertTemperature(tridDayStats.PeriodMaxTemp, SENSOR_SCALE.FAHRENHEIT, this.SelectedScale, 3);
					}
					if (tridDayStats.PeriodMinTemp != -199.9 && tridDayStats.PeriodMinTemp != 199.9 && this.SelectedScale != SENSOR_SCALE.CELSIUS && sENSOR_SCALE == SENSOR_SCALE.CELSIUS)
					{
						tridDayStats.PeriodMinTemp = SensorMath.ConvertTemperature(tridDayStats.PeriodMinTemp, SENSOR_SCALE.CELSIUS, this.SelectedScale, 3);
					}
					if (tridDayStats.PeriodMinTemp != -199.9 && tridDayStats.PeriodMinTemp != 199.9 && this.SelectedScale != SENSOR_SCALE.FAHRENHEIT && sENSOR_SCALE == SENSOR_SCALE.FAHRENHEIT)
					{
						tridDayStats.PeriodMinTemp = SensorMath.ConvertTemperature(tridDayStats.PeriodMinTemp, SENSOR_SCALE.FAHRENHEIT, this.SelectedScale, 3);
					}
					this.daySummary.DayStats.Add(tridDayStats);
					// The walk runs backwards and wraps from slot 0 to slot 29. For example, index
					// 2 with 4 stats reads slots 2, 1, 0 and 29.
					if (num == Convert.ToInt32(profile.DayStatsAddress[0]))
					{
						num = Convert.ToInt32((long)num + (long)((ulong)profile.DayStatsAddress[1] * 29u));
					}
					else
					{
						num = Convert.ToInt32(num - profile.DayStatsAddress[1]);
					}
					num2 += 1;
				}
			}
			catch
			{
				// Any exception, such as a range past the end of RawData, sets the error code and
				// keeps the records already added.
				this.ErrorCode = ERROR_CODES.ERROR_GETTING_DAYSTATS;
			}
		}
	}
}
