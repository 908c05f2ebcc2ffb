/*
 * Turns a requested product configuration into byte edits staged on a copy of the device memory
 * image, and reads configuration counters back out of that image. WriteConfiguration builds a
 * data-flags value and a status value from several sources: the requested product, the connected
 * handle's current product, this reader's DataFlags, the firmware version and ReaderOptions. It
 * stores them, along with several single bytes, at addresses taken from the FirmwareProfile. Every
 * write goes through the SetPending helpers, which first copy RawData into PendingData if
 * PendingData is empty, so edits overlay the image that was read.
 */
using System.Collections.Generic;
using System;

namespace Devices
{
    internal abstract partial class CalibrationReaderBase : DeviceBase
    {
		internal virtual void WriteConfiguration(FirmwareProfile profile, DraveFen.SDK.DraveFenIO.ProductInfo product, DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
		{
			// Bytes 1 to 3 of this array go to separate profile addresses, and an address whose
			// first entry is 0 is skipped throughout this method. Byte 1 is written only for
			// firmware version 8.
			byte[] b = ByteConverter.GetBytes((uint)(int)product.DAControl, true);
			if (profile.DAControl2Address[0] != 0)
			{
				SetPendingByte(profile.DAControl2Address[0], b[2]);
			}
			if (profile.DAControl3Address[0] != 0)
			{
				SetPendingByte(profile.DAControl3Address[0], b[3]);
			}
			if (FirmwareVersion == 8 && profile.DAControl1Address[0] != 0)
			{
				SetPendingByte(profile.DAControl1Address[0], b[1]);
			}
			DraveFen.SDK.DraveFenIO.DATA_FLAGS flags = DraveFen.SDK.DraveFenIO.DATA_FLAGS.TIMEZONE_SET;
			// Prestart is disabled when the product does not enable it, and also whenever any
			// nonzero duration limit is set, even if prestart is enabled.
			if (!product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.ENABLED_PRESTART) || product.DurationLimit != 0)
			{
				flags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.PRESTART_DISABLED;
			}
			// Daylight saving is judged from the local clock at the moment of writing, not from
			// the product.
			if (TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now))
			{
				flags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.TIMEZONE_DAYLIGHT;
			}
			if (product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.DOWNLOAD_STOP))
			{
				flags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.DOWNLOAD_STOP;
			}
			if (product.DeviceModel == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC)
			{
				// Unchecked lets the negative constant ~2 convert to the enum type; the result
				// clears only the bit with value 2.
				unchecked
				{
					flags &= (DraveFen.SDK.DraveFenIO.DATA_FLAGS)(~2);
				}
			}
			// With AllowRestricted, the requested product decides the lock. Otherwise the lock
			// already on the connected device is kept, so a restricted user cannot remove it.
			if (ReaderOptions.Instance.AllowRestricted)
			{
				if (product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_LOCKED))
				{
					flags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_LOCKED;
				}
			}
			else if (handle.Product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_LOCKED))
			{
				flags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_LOCKED;
			}
			// If this reader already reports a lock and the user is not allowed restricted
			// changes, the device's current password setting is kept instead of the requested one.
			if (DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_LOCKED) && !ReaderOptions.Instance.AllowRestricted)
			{
				if (handle.Product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_ENABLED))
				{
					flags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_CONFIG;
				}
			}
			else if (product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_ENABLED))
			{
				flags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_CONFIG;
			}
			// Example: firmware 1 with format 5 fails this test and falls to the else branch.
			// There, a Fahrenheit first sensor alone sets PASSWORD_DOWNLOAD.
			if ((FirmwareVersion == 1 && FormatVersion > 5) || (FirmwareVersion == 2 && FormatVersion > 0) || (FirmwareVersion > 2 && FirmwareVersion < 9) || FirmwareVersion == 12)
			{
				if (DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_LOCKED) && !ReaderOptions.Instance.AllowRestricted)
				{
					if (handle.Product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_DOWNLOAD))
					{
						flags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_DOWNLOAD;
					}
				}
				else if (product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_DOWNLOAD))
				{
					flags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_DOWNLOAD;
				}
			}
			else if (product.Sensors[0].MeasurementUnits == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT)
			{
				flags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_DOWNLOAD;
			}
			// SuperUser takes lease, channel and max-starts values from the requested product.
			// Only the low byte of the channel ID is stored.
			if (ReaderOptions.Instance.SuperUser)
			{
				if (product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LEASE_CONTROL))
				{
					flags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.LEASED_TRIPS;
				}
				if (profile.ChannelIdAddress[0] != 0)
				{
					SetPendingByte(profile.ChannelIdAddress[0], (byte)(product.ChannelID & 0xFF));
				}
				if (profile.MaxStartsAddress[0] != 0)
				{
					SetPendingByte(profile.MaxStartsAddress[0], ByteConverter.GetBytes(product.MaxStartsConfig, false)[1]);
				}
			}
			else if (ReaderOptions.Instance.AllowRestricted && handle.Product.ChannelID == ReaderOptions.Instance.ResellerID)
			{
				try
				{
					if (handle.Device.DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.LEASED_TRIPS))
					{
						flags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.LEASED_TRIPS;
					}
					// The channel ID is written only when the device's channel is unset (0 or 255)
					// and the new value is neither, so an assigned channel is never overwritten
					// here.
					if (handle.Product.ChannelID == 0 || handle.Product.ChannelID == 255)
					{
						if (product.ChannelID != 0 && product.ChannelID != 255 && profile.ChannelIdAddress[0] != 0)
						{
							SetPendingByte(profile.ChannelIdAddress[0], (byte)(product.ChannelID & 0xFF));
						}
					}
				}
				catch (Exception ex)
				{
					ex.ToString();
				}
			}
			else
			{
				if (DataFlags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.LEASED_TRIPS))
				{
					flags |= DraveFen.SDK.DraveFenIO.DATA_FLAGS.LEASED_TRIPS;
				}
			}
			// Receives the lock state as finally computed above, not the requested product's flag.
			WriteUserInfo(profile, product, handle, flags.HasFlag(DraveFen.SDK.DraveFenIO.DATA_FLAGS.PASSWORD_LOCKED));
			StatusFlags status = StatusFlags.None;
			if (product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CONTINUOUS))
			{
				status |= StatusFlags.Paused;
			}
			if (product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.ENABLED_PRESTART) && product.StartMethod != DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON_SLEEP)
			{
				status |= StatusFlags.Busy;
			}
			if (product.StartMethod == DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON || product.StartMethod == DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON_SLEEP || product.StartMethod == DraveFen.SDK.DraveFenIO.START_METHOD.FAST_START)
			{
				status |= StatusFlags.Warning;
			}
			if (!handle.Product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.DISABLE_LOGGING))
			{
				status |= StatusFlags.Reserved;
			}
			// Because && binds tighter than ||, SuperUser alone is enough to enter this branch.
			if (ReaderOptions.Instance.AllowRestricted && handle.Product.ChannelID == ReaderOptions.Instance.ResellerID && handle.Product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LEASE_CONTROL) || ReaderOptions.Instance.SuperUser)
			{
				if (product.DeviceFlags.HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.DISABLE_LOGGING))
				{
					// Clears the Reserved bit set above, so that logging stays disabled.
					status &= ~StatusFlags.Reserved;
				}
				else
				{
					status |= StatusFlags.Reserved;
				}
			}
			else
			{
				status |= StatusFlags.Reserved;
			}
			if (profile.StatusAddress[0] != 0)
			{
				// Only the byte at index 1 of each converted value is stored, one byte per
				// address.
				SetPendingByte(profile.StatusAddress[0], ByteConverter.GetBytes((uint)status, false)[1]);
			}
			if (profile.DataFlagsAddress[0] != 0)
			{
				SetPendingByte(profile.DataFlagsAddress[0], ByteConverter.GetBytes((uint)flags, false)[1]);
			}
		}
		/// <summary>
		/// Default transfer limits; subclasses can override them for other firmware.
		/// </summary>
		internal virtual void ApplyFirmwareLimits()
		{
			MaxTransmit = 15;
			MaxReceive = 17;
		}
		internal virtual void ReadConfigFromMemory(FirmwareProfile profile)
		{
			// Each profile range is a start and end pair into RawData, converted to an unsigned
			// 32-bit value.
			WritePointer = ByteConverter.ToUInt32(GetByteRange(profile.ExtendedFlagRange[0], profile.ExtendedFlagRange[1], RawData));
			if (WritePointer == 0 && FirmwareVersion == 5 && RevisionMajor > 1)
			{
				// Fallback for version 5 after revision 1 when the stored pointer is 0: header
				// bytes 7 and 8 form a big-endian value, so 0x01 and 0x2C give 300.
				WritePointer = (uint)((HeaderBytes[7] << 8) + HeaderBytes[8]);
			}
			ReadingsTotal = ByteConverter.ToUInt32(GetByteRange(profile.StartIndexRange[0], profile.StartIndexRange[1], RawData));
			EndIndex = ByteConverter.ToUInt32(GetByteRange(profile.EndIndexRange[0], profile.EndIndexRange[1], RawData));
			ReadingsWritten = ByteConverter.ToUInt32(GetByteRange(profile.ReadingsWrittenRange[0], profile.ReadingsWrittenRange[1], RawData));
			StartPointer = ByteConverter.ToUInt32(GetByteRange(profile.ReadingLimitRange[0], profile.ReadingLimitRange[1], RawData));
			// A Ready status or a value past MaxBuffer resets the start pointer to 0, while the
			// end index is clamped to MaxBuffer instead.
			if (LTStatus.HasFlag(StatusFlags.Ready))
			{
				StartPointer = 0u;
			}
			if (StartPointer > MaxBuffer)
			{
				StartPointer = 0u;
			}
			if (EndIndex > MaxBuffer)
			{
				EndIndex = MaxBuffer;
			}
		}
		internal void EnsurePendingData()
		{
			// Copies the image only once. Later edits keep accumulating in PendingData until it is
			// emptied elsewhere, and if RawData is empty the buffer stays empty.
			if (PendingData.Count == 0)
			{
				PendingData.AddRange(RawData);
			}
		}
		internal void SetPendingByte(uint address, byte value)
		{
			EnsurePendingData();
			// Convert.ToInt32 throws OverflowException for addresses above int.MaxValue. An
			// address past the buffer's end also fails in the indexer.
			PendingData[Convert.ToInt32(address)] = value;
		}
		internal void SetPendingBytes(uint address, byte[] value)
		{
			EnsurePendingData();
			for (int i = 0; i < value.Length; i++)
			{
				PendingData[Convert.ToInt32(address + i)] = value[i];
			}
		}
		internal void SetPendingBytes(uint address, ushort value, bool swapBytes = false)
		{
			EnsurePendingData();
			byte[] cb = ByteConverter.GetBytes(value, false);
			// Example: if GetBytes returns {a, b}, swapping stores b at address and a at address +
			// 1.
			if (swapBytes)
			{
				PendingData[Convert.ToInt32(address)] = cb[1];
				PendingData[Convert.ToInt32(address + 1u)] = cb[0];
			}
			else
			{
				PendingData[Convert.ToInt32(address)] = cb[0];
				PendingData[Convert.ToInt32(address + 1u)] = cb[1];
			}
		}
		internal void SetPendingBytes(uint address, uint value, bool swapBytes = false)
		{
			EnsurePendingData();
			// Unlike the ushort overload, this passes true to GetBytes. Swapping then writes the
			// four bytes in reverse order.
			byte[] cb = ByteConverter.GetBytes(value, true);
			if (swapBytes)
			{
				PendingData[Convert.ToInt32(address)] = cb[3];
				PendingData[Convert.ToInt32(address + 1u)] = cb[2];
				PendingData[Convert.ToInt32(address + 2u)] = cb[1];
				PendingData[Convert.ToInt32(address + 3u)] = cb[0];
			}
			else
			{
				PendingData[Convert.ToInt32(address)] = cb[0];
				PendingData[Convert.ToInt32(address + 1u)] = cb[1];
				PendingData[Convert.ToInt32(address + 2u)] = cb[2];
				PendingData[Convert.ToInt32(address + 3u)] = cb[3];
			}
		}
	}
}
