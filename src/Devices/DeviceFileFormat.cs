/*
 * Reads and writes a binary device file: a tagged header, then raw, user, signature and spare
 * sections, each ending in a checksum. ExportFile and GetFileBytes either replay the bytes
 * LoadFile cached on the handle or call BuildFileData, which fills the header offset table from
 * the section builders' output; WriteFileData then emits the sections in order. LoadFile hands
 * bytes to ParseFileData, which picks the header layout from the ASCII tag, checks the version and
 * header checksums, then slices each section by offset and length. Both directions use
 * BaseHeaderLength as the raw-data start.
 */
using System;
using System.IO;
using System.Security.Permissions;
using System.Collections.Generic;
using System.Security;
using DraveFen.SDK;

namespace Devices
{
	/// <summary>
	/// Stateful because ParseFileData sets HeaderStartIndex and BaseHeaderLength, and BuildFileData
	/// reads BaseHeaderLength, so one instance should not parse and build at the same time.
	/// </summary>
	internal class DeviceFileFormat
	{
		internal const uint MagicValue = 1542751121u;
		internal const uint TypeCodeThree = 3u;
		internal const uint TypeCodeFour = 4u;
		internal const uint TypeCodeFive = 5u;
		internal const uint TypeCodeSix = 6u;
		internal const uint DefaultUsbPid = 4096u;
		internal const uint ExtendedTypeCode = 4352u;
		internal const uint ProtocolLevelSix = 6u;
		internal const uint DefaultProductId = 4096u;
		internal const uint ExtendedSectionType = 4352u;
		internal const uint SectionTypeThree = 3u;
		internal const uint SixteenBitLimit = 65536u;
		internal const uint ZeroValue = 0u;
		internal const int LetterCodeA = 65;
		internal const int LetterCodeL = 76;
		internal const int LetterCodeAlt = 65;
		internal const int LetterCodeAltTwo = 65;
		/// <summary>
		/// The tag text plus FileHeaderPrefix is zero-padded up to this many bytes when building;
		/// tags parsed with a fixed header start also expect the version word at this offset.
		/// </summary>
		internal const int FileHeaderSize = 27;
		/// <summary>
		/// Checked as the byte just before the 225 byte of the prefix when a file is loaded or
		/// parsed.
		/// </summary>
		internal const int EofMarker = 26;

		/// <summary>
		/// Appended directly after the ASCII tag. A reader finds the first 225 byte and requires
		/// the two bytes before it to be 26 and 10, so the tag text itself must not contain byte
		/// 225.
		/// </summary>
		internal readonly List<byte> FileHeaderPrefix;
		internal readonly string ExportHeaderTag;
		/// <summary>
		/// The tag fields are compared for equality with the ASCII text that comes before the
		/// prefix in a file; their values come from the resource table, so code should compare
		/// against the fields, not against literals.
		/// </summary>
		internal readonly string DeviceTagPrimary;
		internal readonly string DeviceTagSecondary;
		internal readonly string ProductLabelText;
		internal readonly string VendorNameText;
		internal readonly string DeviceTagTertiary;
		internal readonly string DeviceTagQuaternary;
		internal readonly string DeviceTagLegacy;
		internal readonly string DeviceTagModern;
		internal readonly string DeviceTagFirmwareSeven;
		internal readonly string DeviceTagExtended;
		/// <summary>
		/// Set by ParseFileData to the offset of the version word: FileHeaderSize for the older
		/// tags, or the index just after the 225 prefix byte for the newer ones.
		/// </summary>
		internal int HeaderStartIndex;
		/// <summary>
		/// Total header length including tag, offset table and the six checksum bytes at its end.
		/// ParseFileData starts RawData here, and BuildFileData writes it as the RawData offset.
		/// </summary>
		internal int BaseHeaderLength = 65;

		/// <summary>
		/// Builds the prefix and loads every tag from the resource table once, so later comparisons
		/// do not repeat lookups.
		/// </summary>
		internal DeviceFileFormat()
		{
			byte[] prefix = new byte[] { 10, EofMarker, 225 };
			FileHeaderPrefix = new List<byte>(prefix);
			DeviceTagPrimary = ResourceStrings.GetString(1028);
			DeviceTagSecondary = ResourceStrings.GetString(1077);
			ProductLabelText = ResourceStrings.GetString(1126);
			VendorNameText = ResourceStrings.GetString(1173);
			DeviceTagTertiary = ResourceStrings.GetString(1222);
			DeviceTagQuaternary = ResourceStrings.GetString(1259);
			ExportHeaderTag = ResourceStrings.GetString(1308);
			DeviceTagLegacy = ResourceStrings.GetString(1359);
			DeviceTagModern = ResourceStrings.GetString(1406);
			DeviceTagFirmwareSeven = ResourceStrings.GetString(1455);
			DeviceTagExtended = ResourceStrings.GetString(1504);
		}

		/// <summary>
		/// Builds a permission set holding only read access to the path and reports whether the
		/// current AppDomain's granted set contains it; no file is opened.
		/// </summary>
		internal bool CanReadFile(string filePath)
		{
			PermissionSet permissionSet = new PermissionSet(PermissionState.None);
			FileIOPermission fileIOPermission = new FileIOPermission(FileIOPermissionAccess.Read, filePath);
			permissionSet.AddPermission(fileIOPermission);
			if (!permissionSet.IsSubsetOf(AppDomain.CurrentDomain.PermissionSet))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same subset test as CanReadFile, with write access to the path.
		/// </summary>
		internal bool CanWriteFile(string filePath)
		{
			PermissionSet permissionSet = new PermissionSet(PermissionState.None);
			FileIOPermission fileIOPermission = new FileIOPermission(FileIOPermissionAccess.Write, filePath);
			permissionSet.AddPermission(fileIOPermission);
			if (!permissionSet.IsSubsetOf(AppDomain.CurrentDomain.PermissionSet))
			{
				return false;
			}
			return true;
		}

		private DraveFen.SDK.DraveFenIO.ERROR_CODES CheckDiskSpace(string filePath, uint requiredSize)
		{
			if (filePath.Substring(0, 1) == ResourceStrings.GetString(0x134))
			{
				return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
			}

			System.Management.ManagementObject managementObject = new System.Management.ManagementObject(ResourceStrings.GetString(0x137) + filePath.Substring(0, 1) + ResourceStrings.GetString(0x170));
			managementObject.Get();
			long num = Convert.ToInt64(managementObject[ResourceStrings.GetString(0x175)]);
			if ((long)(ulong)(requiredSize + 2048u) > num)
			{
				return DraveFen.SDK.DraveFenIO.ERROR_CODES.NOT_ENOUGH_DISKSPACE;
			}
			return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
		}

		/// <summary>
		/// Copies data and appends zeros until the result has length bytes; longer input is kept
		/// whole, not cut. Example: 3 bytes with length 5 gives the 3 bytes plus two zeros.
		/// </summary>
		internal List<byte> PadBytes(List<byte> data, int length)
		{
			List<byte> list = new List<byte>(length);
			list.AddRange(data);
			for (int i = data.Count; i < length; i++)
			{
				list.Add(0);
			}
			return list;
		}

		/// <summary>
		/// Array form of the list overload with the same rule: zeros are added only up to length,
		/// and longer input is kept whole.
		/// </summary>
		internal List<byte> PadBytes(byte[] data, int length)
		{
			List<byte> list = new List<byte>(length);
			list.AddRange(data);
			for (int i = data.Length; i < length; i++)
			{
				list.Add(0);
			}
			return list;
		}

		/// <summary>
		/// Emits the bytes of ByteConverter.GetBytes(value, false) from last to first, then zeros.
		/// If GetBytes returns b0..b3, length 2 gives b3,b2 and length 6 gives b3,b2,b1,b0,0,0, so
		/// a short length keeps only the trailing bytes of that array.
		/// </summary>
		internal List<byte> PadBytes(uint value, int length)
		{
			List<byte> list = new List<byte>(length);
			byte[] array = ByteConverter.GetBytes(value, false);
			int i = array.Length - 1;
			for (int j = 0; j < length; j++)
			{
				if (i != -1)
				{
					list.Add(array[i]);
					i--;
				}
				else
				{
					list.Add(0);
				}
			}
			return list;
		}

		/// <summary>
		/// The length picks the layout. 16 gives eight 2-byte fields: year, month, day of week or
		/// zero, day, hour, minute, second, zero. 12 gives year, month, day, hour, minute and
		/// second. Any other value gives the 5-byte packed form.
		/// </summary>
		internal List<byte> EncodeDateTime(DateTime dateTime, int length, bool omitDayOfWeek = false)
		{
			List<byte> list = new List<byte>(length);
			if (length == 16)
			{
				list.AddRange(this.PadBytes(Convert.ToUInt32(dateTime.Year), 2));
				list.AddRange(this.PadBytes(Convert.ToUInt32(dateTime.Month), 2));
				if (!omitDayOfWeek)
				{
					list.AddRange(this.PadBytes(Convert.ToUInt32(dateTime.DayOfWeek), 2));
				}
				else
				{
					list.AddRange(CreateZeroBytes(2));
				}
				list.AddRange(this.PadBytes(Convert.ToUInt32(dateTime.Day), 2));
				list.AddRange(this.PadBytes(Convert.ToUInt32(dateTime.Hour), 2));
				list.AddRange(this.PadBytes(Convert.ToUInt32(dateTime.Minute), 2));
				list.AddRange(this.PadBytes(Convert.ToUInt32(dateTime.Second), 2));
				list.AddRange(CreateZeroBytes(2));
			}
			else if (length == 12)
			{
				list.AddRange(this.PadBytes(Convert.ToUInt32(dateTime.Year), 2));
				list.AddRange(this.PadBytes(Convert.ToUInt32(dateTime.Month), 2));
				list.AddRange(this.PadBytes(Convert.ToUInt32(dateTime.Day), 2));
				list.AddRange(this.PadBytes(Convert.ToUInt32(dateTime.Hour), 2));
				list.AddRange(this.PadBytes(Convert.ToUInt32(dateTime.Minute), 2));
				list.AddRange(this.PadBytes(Convert.ToUInt32(dateTime.Second), 2));
			}
			else
			{
				// Packed byte 0 is month in the high nibble plus day divided by two. Example: 15
				// November gives 11<<4 = 176 plus 15>>1 = 7, so 183.
				list.Add(Convert.ToByte((dateTime.Month << 4) + ((dateTime.Day & 31) >> 1)));
				// Packed byte 1 is the year minus 2000 in 7 bits, with bit 7 holding the low bit
				// of the day. Example: 2023 with day 15 gives 23 + 128 = 151, so only years 2000
				// to 2127 survive a round trip.
				list.Add(Convert.ToByte((((dateTime.Year - 2000) & 127) + (((dateTime.Day & 1) <= 0) ? 0 : 128))));
				list.Add(Convert.ToByte(dateTime.Hour));
				list.Add(Convert.ToByte(dateTime.Minute));
				list.Add(Convert.ToByte(dateTime.Second));
			}
			return list;
		}

		/// <summary>
		/// Counts outside 1..4 give 0 rather than throwing. Bytes are read low first: [16,0,0,0]
		/// gives 16. A top byte of 128 or more yields a negative int, which the offset and length
		/// checks in ParseFileData then compare as negative.
		/// </summary>
		internal int ReadLittleEndianInt(List<byte> bytes)
		{
			if (bytes.Count == 0 || bytes.Count > 4)
			{
				return 0;
			}
			if (bytes.Count == 1)
			{
				return Convert.ToInt32(bytes[0]);
			}
			if (bytes.Count == 2)
			{
				return (bytes[1] << 8) + bytes[0];
			}
			if (bytes.Count == 3)
			{
				return (bytes[2] << 16) + (bytes[1] << 8) + bytes[0];
			}
			return (int)((bytes[3] << 24) + (bytes[2] << 16) + (bytes[1] << 8) + bytes[0]);
		}

		/// <summary>
		/// Writes length/2 characters, each followed by a zero byte, and fills any missing
		/// characters with zero pairs. Example: "AB" with length 6 gives 'A',0,'B',0,0,0. An odd
		/// length drops its last byte, and extra characters in text are dropped.
		/// </summary>
		internal List<byte> EncodeAsciiPadded(string text, int length)
		{
			List<byte> list = new List<byte>(length);
			byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text);
			for (int i = 0; i < length / 2; i++)
			{
				if (bytes.Length > i)
				{
					list.Add(bytes[i]);
					list.Add(0);
				}
				else
				{
					list.Add(0);
					list.Add(0);
				}
			}
			return list;
		}

		/// <summary>
		/// UTF-16 little-endian bytes of text plus a two-byte zero terminator, so "Ab" takes 6
		/// bytes. ParseDigitalSignatures finds the end of each string through that terminator.
		/// </summary>
		internal List<byte> EncodeUnicodeString(string text)
		{
			List<byte> list = new List<byte>(text.Length * 2);
			list.AddRange(System.Text.Encoding.Unicode.GetBytes(text));
			list.Add(0);
			list.Add(0);
			return list;
		}

		/// <summary>
		/// Builds the first part of RawData. Three layouts are chosen from the channel and device
		/// firmware versions, and only the middle one returns early.
		/// </summary>
		private List<byte> BuildDeviceInfoSection(DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
		{
			List<byte> list = new List<byte>();
			// Channel firmware 7 layout: words 8 and 2, firmware, configuration byte 4, identity
			// bytes, serial padded to 15 bytes, configuration padded to 64. A serial longer than
			// 15 bytes is written whole, which shifts the following bytes.
			if (handle.Channel.FirmwareVersion == 7)
			{
				list.AddRange(this.PadBytes(8u, 2));
				list.AddRange(this.PadBytes(2u, 2));
				list.AddRange(this.PadBytes((uint)handle.Channel.FirmwareVersion, 2));
				list.AddRange(this.PadBytes((uint)handle.Channel.ConfigurationBytes[4], 2));
				list.AddRange(handle.Channel.IdentityBytes);
				list.AddRange(this.PadBytes(System.Text.Encoding.ASCII.GetBytes(handle.Channel.GetSerialNumber()), 15));
				list.AddRange(this.PadBytes(handle.Channel.ConfigurationBytes, 64));
			}
			else
			{
				// Device firmware 6 to 8 or above 11 gives a fixed 8-byte layout: product id, chip
				// type, configuration bytes 6 then 5, and two zeros. ConfigurationBytes therefore
				// needs at least seven entries here.
				if ((handle.Device.FirmwareVersion > 5 && handle.Device.FirmwareVersion < 9) || handle.Device.FirmwareVersion > 11)
				{
					// With no product id set, the channel's USB_PID is parsed as hex only when it
					// has exactly four characters. Example: "1A2B" gives 6699. Any other length or
					// a parse failure leaves 4096.
					if (handle.Device.ProductID == 0)
					{
						ushort num = 4096;
						if (handle.Channel.USB_PID.Length == 4)
						{
							try
							{
								num = Convert.ToUInt16(handle.Channel.USB_PID, 16);
							}
							catch
							{
								num = 4096;
							}
						}
						list.AddRange(this.PadBytes((uint)num, 2));
					}
					else
					{
						list.AddRange(this.PadBytes((uint)handle.Device.ProductID, 2));
					}
					list.AddRange(this.PadBytes((uint)handle.Device.ChipType, 2));
					list.Add(handle.Channel.ConfigurationBytes[6]);
					list.Add(handle.Channel.ConfigurationBytes[5]);
					list.Add(0);
					list.Add(0);
					return list;
				}
				// Port code for the remaining firmware: 8 for HID, 1 for serial, Bluetooth and
				// serial-Bluetooth, and 4 for any other port type.
				uint num2 = 4u;
				if (handle.PortDetails.PortType == DraveFen.SDK.DraveFenIO.COMMPORT_TYPE.HID)
				{
					num2 = 8u;
				}
				if (handle.PortDetails.PortType == DraveFen.SDK.DraveFenIO.COMMPORT_TYPE.SERIAL)
				{
					num2 = 1u;
				}
				if (handle.PortDetails.PortType == DraveFen.SDK.DraveFenIO.COMMPORT_TYPE.BLUETOOTH)
				{
					num2 = 1u;
				}
				if (handle.PortDetails.PortType == DraveFen.SDK.DraveFenIO.COMMPORT_TYPE.SERIALBLUETOOTH)
				{
					num2 = 1u;
				}
				list.AddRange(this.PadBytes(num2, 2));
				list.AddRange(this.PadBytes((uint)handle.Channel.ChipID, 2));
				list.AddRange(this.PadBytes((uint)handle.Channel.FirmwareVersion, 2));
				list.AddRange(this.PadBytes((uint)handle.Channel.RevisionMajor, 2));
				// A serial port writes its port index. Other ports write the serial length and
				// then the serial as ASCII with zero high bytes, so a 10-character serial adds 2 +
				// 20 bytes.
				if (handle.PortDetails.PortType == DraveFen.SDK.DraveFenIO.COMMPORT_TYPE.SERIAL)
				{
					list.AddRange(this.PadBytes((uint)handle.Channel.PortIndex, 2));
				}
				else
				{
					list.AddRange(this.PadBytes((uint)handle.Channel.GetSerialNumber().Length, 2));
					list.AddRange(this.EncodeAsciiPadded(handle.Channel.GetSerialNumber(), handle.Channel.GetSerialNumber().Length * 2));
				}
				list.AddRange(this.PadBytes(handle.Channel.ConfigurationBytes, 32));
			}
			return list;
		}

		/// <summary>
		/// Builds the rest of RawData after the device-info bytes. The same firmware ranges as
		/// BuildDeviceInfoSection decide which fields appear, so these two methods must change
		/// together.
		/// </summary>
		private List<byte> BuildMemorySection(DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
		{
			List<byte> list = new List<byte>();
			DraveFen.SDK.DraveFenIO.DEVICE_TYPE device_TYPE = handle.Device.DeviceModel;
			// Model remapping runs in order: TRIL8 and SRIL8 become SRIC4, firmware 6 to 8 or
			// above 11 replaces the result with DeviceID, and TREL8 then becomes TRIX whichever
			// path produced it.
			if (device_TYPE == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRIL8 || device_TYPE == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.SRIL8)
			{
				device_TYPE = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.SRIC4;
			}
			if ((handle.Device.FirmwareVersion > 5 && handle.Device.FirmwareVersion < 9) || handle.Device.FirmwareVersion > 11)
			{
				device_TYPE = handle.Device.DeviceID;
			}
			if (device_TYPE == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TREL8)
			{
				device_TYPE = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRIX;
			}
			// Model and chip type are written for every case except firmware 6 to 8 or above 11,
			// and channel firmware 7 writes them even in that range.
			if (handle.Device.FirmwareVersion > 8 && handle.Device.FirmwareVersion < 12 || handle.Channel.FirmwareVersion == 7 || handle.Device.FirmwareVersion < 6)
			{
				list.AddRange(this.PadBytes((uint)device_TYPE, 2));
				list.AddRange(this.PadBytes((uint)handle.Device.ChipType, 2));
			}
			// Header bytes are padded to 32 bytes, or to 64 for firmware 4; longer header bytes
			// are kept whole.
			if (handle.Device.FirmwareVersion != 4)
			{
				list.AddRange(this.PadBytes(handle.HeaderBytes, 32));
			}
			else
			{
				list.AddRange(this.PadBytes(handle.HeaderBytes, 64));
			}
			// Each data block is a zero word, a 4-byte count and the bytes themselves. An empty
			// MemoryBytes still writes the two words.
			list.AddRange(this.PadBytes(0u, 4));
			list.AddRange(this.PadBytes((uint)handle.Device.MemoryBytes.Count, 4));
			list.AddRange(handle.Device.MemoryBytes);
			list.AddRange(this.PadBytes(0u, 4));
			list.AddRange(this.PadBytes((uint)handle.Device.DataBytes.Count, 4));
			// ReverseRange changes handle.Device.DataBytes in place and returns the same list, so
			// the handle holds the transformed bytes after this call.
			list.AddRange(ReverseRange(handle, handle.Device.DataBytes, false));
			// Extended bytes form a third block, written only for firmware 4, 6 to 8, or above 11.
			if ((handle.Device.FirmwareVersion > 5 && handle.Device.FirmwareVersion < 9) || handle.Device.FirmwareVersion > 11 || handle.Device.FirmwareVersion == 4)
			{
				list.AddRange(this.PadBytes(0u, 4));
				list.AddRange(this.PadBytes((uint)handle.Device.ExtendedBytes.Count, 4));
				list.AddRange(handle.Device.ExtendedBytes);
			}
			// Apart from channel firmware 7, the section ends with an optional 16-byte PC date,
			// the 12-byte download date, a 4-byte time zone and, for firmware 5 only, the display
			// clock offset.
			if (handle.Channel.FirmwareVersion != 7)
			{
				if (handle.Device.FirmwareVersion < 6 || (handle.Device.FirmwareVersion > 8 && handle.Device.FirmwareVersion < 12))
				{
					list.AddRange(this.EncodeDateTime(handle.Device.PCCurrentDate, 16, false));
				}
				list.AddRange(this.EncodeDateTime(handle.Product.Downloaded, 12, false));
				list.AddRange(this.EncodeTimeZone(handle.Product.DownloadedTimeZone));
				if (handle.Device.FirmwareVersion == 5)
				{
					list.AddRange(this.EncodeTimeZone(handle.Product.DisplayClockOffset));
				}
			}
			else
			{
				// Channel firmware 7 puts four zero bytes where the time zone would go.
				list.AddRange(this.EncodeDateTime(handle.Product.Downloaded, 12, false));
				list.AddRange(this.PadBytes(0u, 4));
			}
			return list;
		}

		private List<byte> BuildRegisterSection(DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
		{
			List<byte> list = new List<byte>();
			list.AddRange(this.PadBytes((handle.Device.FirmwareVersion >= 9 && handle.Device.FirmwareVersion <= 11) ? 32u : 34u, 4));
			for (uint i = 16u; i < 32u; i++)
			{
				list.AddRange(this.PadBytes(i, 4));
				list.AddRange(this.PadBytes((uint)handle.Device.MemoryBytes[(int)i], 4));
			}
			for (uint num = 48u; num < 64u; num += 1u)
			{
				list.AddRange(this.PadBytes(num, 4));
				list.AddRange(this.PadBytes((uint)handle.Device.MemoryBytes[(int)num], 4));
			}
			if (handle.Device.FirmwareVersion < 9 || handle.Device.FirmwareVersion > 11)
			{
				for (uint num2 = 126u; num2 < 128u; num2 += 1u)
				{
					list.AddRange(this.PadBytes(num2, 4));
					list.AddRange(this.PadBytes((uint)handle.Device.MemoryBytes[(int)num2], 4));
				}
			}
			list.AddRange(this.ReverseBytes(ByteConverter.ComputeCrc32(list.ToArray())));
			return list;
		}

		/// <summary>
		/// Returns an empty list when the handle has no signatures, and BuildFileData then writes a
		/// zero offset and length. Otherwise it writes a zero word, the count, each signature with
		/// its own checksum, and a checksum over the whole section.
		/// </summary>
		private List<byte> BuildSignatureSection(DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
		{
			List<byte> list = new List<byte>();
			if (handle.Signatures.Count > 0)
			{
				list.AddRange(this.PadBytes(0u, 4));
				list.AddRange(this.PadBytes((uint)handle.Signatures.Count, 4));
				for (int i = 0; i < handle.Signatures.Count; i++)
				{
					// list2 is a fixed-width copy used only for the per-signature checksum. The
					// file holds variable-length strings, but the checksum covers strings padded
					// to set widths, and ParseDigitalSignatures rebuilds the same copy to verify
					// it.
					List<byte> list2 = new List<byte>();
					list.AddRange(this.PadBytes((uint)handle.Signatures[i].SignatureFlags, 4));
					list2.AddRange(this.PadBytes((uint)handle.Signatures[i].SignatureFlags, 4));
					list.AddRange(this.PadBytes(handle.Signatures[i].UserID, 4));
					list2.AddRange(this.PadBytes(handle.Signatures[i].UserID, 4));
					list.AddRange(this.EncodeUnicodeString(handle.Signatures[i].UserName));
					list2.AddRange(this.EncodeUnicodeString(handle.Signatures[i].UserName));
					// Pads the user name to 128 bytes including its terminator: 2n + 2 + (126 -
					// 2n). Names over 63 characters make the count negative, so CreateZeroBytes
					// adds nothing.
					list2.AddRange(CreateZeroBytes(126 - handle.Signatures[i].UserName.Length * 2));
					list.AddRange(this.EncodeUnicodeString(handle.Signatures[i].FullName));
					list2.AddRange(this.EncodeUnicodeString(handle.Signatures[i].FullName));
					// The remaining strings are each padded to 512 bytes including the terminator,
					// by the same arithmetic as the user name.
					list2.AddRange(CreateZeroBytes(510 - handle.Signatures[i].FullName.Length * 2));
					list.AddRange(this.EncodeUnicodeString(handle.Signatures[i].Description));
					list2.AddRange(this.EncodeUnicodeString(handle.Signatures[i].Description));
					list2.AddRange(CreateZeroBytes(510 - handle.Signatures[i].Description.Length * 2));
					list.AddRange(this.EncodeUnicodeString(handle.Signatures[i].Email));
					list2.AddRange(this.EncodeUnicodeString(handle.Signatures[i].Email));
					list2.AddRange(CreateZeroBytes(510 - handle.Signatures[i].Email.Length * 2));
					list.AddRange(this.EncodeUnicodeString(handle.Signatures[i].Issuer));
					list2.AddRange(this.EncodeUnicodeString(handle.Signatures[i].Issuer));
					list2.AddRange(CreateZeroBytes(510 - handle.Signatures[i].Issuer.Length * 2));
					list.AddRange(this.EncodeUnicodeString(handle.Signatures[i].Signature));
					list2.AddRange(this.EncodeUnicodeString(handle.Signatures[i].Signature));
					list2.AddRange(CreateZeroBytes(510 - handle.Signatures[i].Signature.Length * 2));
					list.AddRange(this.EncodeDateTime(handle.Signatures[i].TimeStamp, 12, false));
					// The file holds the 12-byte timestamp, but the checksum copy uses the 16-byte
					// layout with day of week zeroed. ParseDigitalSignatures rebuilds it by
					// inserting two zeros after the first four bytes and two at the end.
					list2.AddRange(this.EncodeDateTime(handle.Signatures[i].TimeStamp, 16, true));
					list.AddRange(this.EncodeTimeZone(handle.Signatures[i].TimeZone));
					list2.AddRange(this.EncodeTimeZone(handle.Signatures[i].TimeZone));
					// Checksum bytes are stored in reverse order. Readers compare stored byte 3
					// with checksum byte 0, and so on.
					list.AddRange(this.ReverseBytes(ByteConverter.ComputeCrc32(list2.ToArray())));
				}
				// The section checksum is taken after every signature, so it also covers each
				// signature's own checksum.
				list.AddRange(this.ReverseBytes(ByteConverter.ComputeCrc32(list.ToArray())));
			}
			return list;
		}

		/// <summary>
		/// Always 34 bytes: zero word, two packed selection dates, flags, checksum, file flags, the
		/// words 3, 1 and 7, and a final checksum over everything before it, including the first
		/// checksum.
		/// </summary>
		private List<byte> BuildSpareSection(DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
		{
			List<byte> list = new List<byte>();
			// Default selection dates come from resource strings parsed with DateTime.Parse, so
			// they depend on the current culture. They are replaced only when the handle's
			// SelectionStart is set, and then SelectionEnd is taken as it is.
			DateTime dateTime2 = DateTime.Parse(ResourceStrings.GetString(0x188));
			DateTime dateTime3 = DateTime.Parse(ResourceStrings.GetString(0x1AF));
			if (handle.SelectionStart != DateTime.MinValue)
			{
				dateTime2 = handle.SelectionStart;
				dateTime3 = handle.SelectionEnd;
			}
			list.AddRange(this.PadBytes(0u, 4));
			list.AddRange(this.EncodeDateTime(dateTime2, 5, false));
			list.AddRange(this.EncodeDateTime(dateTime3, 5, false));
			list.AddRange(this.PadBytes((uint)handle.SelectionFlags, 2));
			list.AddRange(this.ReverseBytes(ByteConverter.ComputeCrc32(list.ToArray())));
			list.AddRange(this.PadBytes(handle.FileFlags, 4));
			list.AddRange(this.PadBytes(3u, 2));
			list.AddRange(this.PadBytes(1u, 2));
			list.AddRange(this.PadBytes(7u, 2));
			list.AddRange(this.ReverseBytes(ByteConverter.ComputeCrc32(list.ToArray())));
			return list;
		}

		/// <summary>
		/// Reverses EncodeDateTime's layouts. Only counts of 5, 12 or 16 produce a date; anything
		/// else returns DateTime.MinValue.
		/// </summary>
		internal DateTime DecodeDateTime(List<byte> bytes)
		{
			DateTime dateTime = DateTime.MinValue;
			if (bytes.Count == 5)
			{
				// Packed decode: year = (byte1 & 127) + 2000, month = byte0 >> 4, day = (byte0 &
				// 15) * 2 plus bit 7 of byte1. Example: 183 and 151 give 2023, month 11, day 7*2+1
				// = 15.
				string text = "" + Convert.ToString((bytes[1] & 127) + 2000) + ResourceStrings.GetString(0x1D6) + Convert.ToString((bytes[0] & 240) >> 4) + ResourceStrings.GetString(0x1D6);
				int num;
				if ((bytes[1] & 128) <= 0)
				{
					num = 0;
				}
				else
				{
					num = 1;
				}
				// The date is rebuilt as text with separators from the resource table and read
				// with DateTime.Parse, so a culture that reads the order differently, or
				// out-of-range fields, can throw or give another date.
				dateTime = DateTime.Parse(text + Convert.ToString(num + (bytes[0] & 15) * 2) + ResourceStrings.GetString(0x1D9) + Convert.ToString(bytes[2]) + ResourceStrings.GetString(0x1DC) + Convert.ToString(bytes[3]) + ResourceStrings.GetString(0x1DC) + Convert.ToString(bytes[4]));
			}
			if (bytes.Count == 16)
			{
				// Removes the trailing zero word and the day-of-week word from the caller's list,
				// changing it to the 12-byte layout. The later end index goes first, so the
				// earlier range keeps its position.
				bytes.RemoveRange(14, 2);
				bytes.RemoveRange(4, 2);
			}
			if (bytes.Count == 12)
			{
				// Reads the year from the first two bytes but only the low byte of each other
				// 2-byte field.
				dateTime = DateTime.Parse(Convert.ToInt32((bytes[1] << 8) + bytes[0]).ToString() + ResourceStrings.GetString(0x1DF) + bytes[2].ToString() + ResourceStrings.GetString(0x1DF) + bytes[4].ToString() + ResourceStrings.GetString(0x1D9) + bytes[6].ToString() + ResourceStrings.GetString(0x1DC) + bytes[8].ToString() + ResourceStrings.GetString(0x1DC) + bytes[10].ToString());
			}
			return dateTime;
		}

		/// <summary>
		/// A count of zero or less gives an empty list; BuildSignatureSection and
		/// ParseDigitalSignatures rely on that when a string exceeds its padded width.
		/// </summary>
		private static List<byte> CreateZeroBytes(int count)
		{
			List<byte> list = new List<byte>();
			for (int i = 0; i < count; i++)
			{
				list.Add(0);
			}
			return list;
		}

		/// <summary>
		/// Reads signatures laid out by BuildSignatureSection. It skips the zero word and count at
		/// the start and loops until fewer than eight bytes remain, so the count is not read and
		/// the trailing section checksum is not checked here.
		/// </summary>
		internal List<DraveFen.SDK.DraveFenIO.DigitalSignature> ParseDigitalSignatures(List<byte> data)
		{
			List<DraveFen.SDK.DraveFenIO.DigitalSignature> list = new List<DraveFen.SDK.DraveFenIO.DigitalSignature>();
			int num = 8;
			int num2 = data.Count - 8;
			byte[] array = new byte[2];
			try
			{
				while (num < num2)
				{
					DraveFen.SDK.DraveFenIO.DigitalSignature digitalSignature = new DraveFen.SDK.DraveFenIO.DigitalSignature();
					byte[] array2 = new byte[4];
					List<byte> list2 = new List<byte>();
					digitalSignature.SignatureFlags = (DraveFen.SDK.DraveFenIO.SIGNATURE_FLAGS)ByteConverter.ToUInt32(this.ReverseBytes(data.GetRange(num, 4).ToArray()));
					list2.AddRange(data.GetRange(num, 4));
					num += 4;
					digitalSignature.UserID = ByteConverter.ToUInt32(this.ReverseBytes(data.GetRange(num, 4).ToArray()));
					list2.AddRange(data.GetRange(num, 4));
					num += 4;
					// The position of the first zero pair in the rest of the data is taken as the
					// string's byte length. An odd position means the pair spans two characters
					// and is rounded up. Example: "A" is 65,0,0,0, the pair starts at index 1, and
					// the length becomes 2.
					int num3 = ByteConverter.IndexOfPattern(array, data.GetRange(num, data.Count - num).ToArray());
					if (ByteConverter.IsOdd(num3))
					{
						num3++;
					}
					digitalSignature.UserName = System.Text.Encoding.Unicode.GetString(data.GetRange(num, num3).ToArray());
					list2.AddRange(data.GetRange(num, num3));
					list2.AddRange(CreateZeroBytes(128 - num3));
					// Skips the string bytes and their two-byte terminator.
					num = num + num3 + 2;
					num3 = ByteConverter.IndexOfPattern(array, data.GetRange(num, data.Count - num).ToArray());
					if (ByteConverter.IsOdd(num3))
					{
						num3++;
					}
					digitalSignature.FullName = System.Text.Encoding.Unicode.GetString(data.GetRange(num, num3).ToArray());
					list2.AddRange(data.GetRange(num, num3));
					list2.AddRange(CreateZeroBytes(512 - num3));
					num = num + num3 + 2;
					num3 = ByteConverter.IndexOfPattern(array, data.GetRange(num, data.Count - num).ToArray());
					if (ByteConverter.IsOdd(num3))
					{
						num3++;
					}
					digitalSignature.Description = System.Text.Encoding.Unicode.GetString(data.GetRange(num, num3).ToArray());
					list2.AddRange(data.GetRange(num, num3));
					list2.AddRange(CreateZeroBytes(512 - num3));
					num = num + num3 + 2;
					num3 = ByteConverter.IndexOfPattern(array, data.GetRange(num, data.Count - num).ToArray());
					if (ByteConverter.IsOdd(num3))
					{
						num3++;
					}
					digitalSignature.Email = System.Text.Encoding.Unicode.GetString(data.GetRange(num, num3).ToArray());
					list2.AddRange(data.GetRange(num, num3));
					list2.AddRange(CreateZeroBytes(512 - num3));
					num = num + num3 + 2;
					num3 = ByteConverter.IndexOfPattern(array, data.GetRange(num, data.Count - num).ToArray());
					if (ByteConverter.IsOdd(num3))
					{
						num3++;
					}
					digitalSignature.Issuer = System.Text.Encoding.Unicode.GetString(data.GetRange(num, num3).ToArray());
					list2.AddRange(data.GetRange(num, num3));
					list2.AddRange(CreateZeroBytes(512 - num3));
					num = num + num3 + 2;
					num3 = ByteConverter.IndexOfPattern(array, data.GetRange(num, data.Count - num).ToArray());
					if (ByteConverter.IsOdd(num3))
					{
						num3++;
					}
					digitalSignature.Signature = System.Text.Encoding.Unicode.GetString(data.GetRange(num, num3).ToArray());
					list2.AddRange(data.GetRange(num, num3));
					list2.AddRange(CreateZeroBytes(512 - num3));
					num = num + num3 + 2;
					// The checksum copy gets the timestamp in 16-byte form, with zeros after year
					// and month and at the end, to match BuildSignatureSection.
					digitalSignature.TimeStamp = this.DecodeDateTime(data.GetRange(num, 12));
					list2.AddRange(data.GetRange(num, 4));
					list2.AddRange(CreateZeroBytes(2));
					list2.AddRange(data.GetRange(num + 4, 8));
					list2.AddRange(CreateZeroBytes(2));
					num += 12;
					digitalSignature.TimeZone = ByteConverter.ToInt32(ByteConverter.ToUInt32(this.ReverseBytes(data.GetRange(num, 4).ToArray())));
					list2.AddRange(data.GetRange(num, 4));
					num += 4;
					array2 = ByteConverter.ComputeCrc32(list2.ToArray());
					// Compares the computed checksum with the stored bytes in reverse order. A
					// mismatch clears the lowest flag bit through the -2 mask, but only when VALID
					// is set, and the signature is still returned.
					if (array2[0] != data[num + 3] || array2[1] != data[num + 2] || array2[2] != data[num + 1] || array2[3] != data[num])
					{
						if (digitalSignature.SignatureFlags.HasFlag(DraveFen.SDK.DraveFenIO.SIGNATURE_FLAGS.VALID))
						{
							digitalSignature.SignatureFlags &= (DraveFen.SDK.DraveFenIO.SIGNATURE_FLAGS)(-2);
						}
					}
					num += 4;
					list.Add(digitalSignature);
				}
			}
			catch (System.Exception ex)
			{
				// Any exception, such as GetRange past the end of truncated data, is logged, and
				// the signatures read so far are returned.
				ByteConverter.WriteLog(ByteConverter.GetLogPrefix() + ex.ToString());
			}
			return list;
		}

		/// <summary>
		/// Files over 134217727 bytes are refused before reading. Files of 50 bytes or fewer skip
		/// the prefix check here, and ParseFileData reports them as truncated.
		/// </summary>
		internal DraveFen.SDK.DraveFenIO.ERROR_CODES LoadFile(string filePath, ref DraveFen.SDK.DraveFenIO.FileData fileData, ref string message, DraveFen.SDK.DraveFenIO.DraveFenHandle handle)
		{
			FileInfo fileInfo = new FileInfo(filePath);
			if (fileInfo.Length > 134217727L)
			{
				return DraveFen.SDK.DraveFenIO.ERROR_CODES.UNSUPPORTED_FILE;
			}
			List<byte> list = new List<byte>();
			list.AddRange(File.ReadAllBytes(filePath));
			if (list.Count > 50)
			{
				int num = list.IndexOf(225);
				if (num < 2 || list[num - 1] != EofMarker || list[num - 2] != 10)
				{
					ByteConverter.WriteLog(ByteConverter.GetLogPrefix() + ResourceStrings.GetString(0x1E2));
					return DraveFen.SDK.DraveFenIO.ERROR_CODES.UNSUPPORTED_FILE;
				}
			}
			try
			{
				DraveFen.SDK.DraveFenIO.ERROR_CODES errorCode = this.ParseFileData(list, ref fileData, ref message);
				// On success the file's exact bytes are cached on the handle, so later ExportFile
				// and GetFileBytes calls replay them instead of rebuilding from device state.
				if (errorCode == DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS || errorCode == DraveFen.SDK.DraveFenIO.ERROR_CODES.MEMORY_CHECKSUM_ERROR)
				{
					handle.CachedPayload = list.ToArray();
				}
				return errorCode;
			}
			catch
			{
				// Exceptions from parsing, such as a GetRange past the end, are reported as an
				// unsupported file.
				return DraveFen.SDK.DraveFenIO.ERROR_CODES.UNSUPPORTED_FILE;
			}
		}

		/// <summary>
		/// Checks run in this order: tag, version, header checksums, raw section, then optional
		/// user, signature and spare sections. The caller's parsedFileData is assigned only when
		/// every check passes, so it is left unchanged on any error.
		/// </summary>
		internal DraveFen.SDK.DraveFenIO.ERROR_CODES ParseFileData(List<byte> data, ref DraveFen.SDK.DraveFenIO.FileData parsedFileData, ref string message)
		{
			DraveFen.SDK.DraveFenIO.FileData fileData = new DraveFen.SDK.DraveFenIO.FileData();
			int num = 0;
			// Highest accepted file version. It stays 6 for the four older tags and is raised for
			// the legacy, modern, firmware-seven and extended tags.
			uint num2 = 6u;
			int num3 = 0;
			bool flag = false;
			int num4 = data.IndexOf(225);
			// The tag is the ASCII text before the 10, 26, 225 prefix; with no 225 at index 2 or
			// later it is empty and matches no tag.
			string fileTag = (num4 < 2) ? string.Empty : System.Text.Encoding.ASCII.GetString(data.GetRange(0, num4 - 2).ToArray());
			if (data.Count > 50)
			{
				if (num4 < 2)
				{
					return DraveFen.SDK.DraveFenIO.ERROR_CODES.UNSUPPORTED_FILE;
				}
				if (data[num4 - 1] != EofMarker || data[num4 - 2] != 10)
				{
					ByteConverter.WriteLog(ByteConverter.GetLogPrefix() + ResourceStrings.GetString(0x1E2));
					return DraveFen.SDK.DraveFenIO.ERROR_CODES.UNSUPPORTED_FILE;
				}
				if (fileTag == this.DeviceTagSecondary || fileTag == this.DeviceTagPrimary || fileTag == this.DeviceTagTertiary || fileTag == this.DeviceTagQuaternary)
				{
					// Older tags put the version word at fixed offset 27, after the zero-padded
					// tag area; newer tags put it directly after the prefix byte.
					num = FileHeaderSize;
				}
				else if (fileTag == this.DeviceTagLegacy)
				{
					num = FileHeaderSize;
					num2 = 65535u;
				}
				else if (fileTag == this.DeviceTagModern)
				{
					num = num4 + 1;
					num2 = 4096u;
					this.BaseHeaderLength = 65;
				}
				else if (fileTag == this.DeviceTagFirmwareSeven)
				{
					num = num4 + 1;
					num2 = 4352u;
					this.BaseHeaderLength = 65;
				}
				else
				{
					if (!(fileTag == this.DeviceTagExtended))
					{
						return DraveFen.SDK.DraveFenIO.ERROR_CODES.UNSUPPORTED_FILE;
					}
					num = num4 + 1;
					num2 = 4352u;
					this.BaseHeaderLength = 65;
					// Only the extended tag sets this flag, and it skips the header checksum
					// comparison below.
					flag = true;
				}
			}
			else
			{
				return DraveFen.SDK.DraveFenIO.ERROR_CODES.FILE_TRUNCATED;
			}
			this.HeaderStartIndex = num;
			// The version is read from HeaderStartIndex. A version above the tag's limit returns a
			// distinct error, so callers can tell a newer file from a corrupt one.
			fileData.FileVersion = this.ReadLittleEndianInt(data.GetRange(num, 4));
			if (fileData.FileVersion > (long)num2)
			{
				return DraveFen.SDK.DraveFenIO.ERROR_CODES.UNSUPPORTED_FILE_NEWER;
			}
			if (data.Count < this.BaseHeaderLength)
			{
				ByteConverter.WriteLog(ByteConverter.GetLogPrefix() + ResourceStrings.GetString(0x211));
				return DraveFen.SDK.DraveFenIO.ERROR_CODES.FILE_TRUNCATED;
			}
			fileData.FileHeader.Data = data.GetRange(0, this.BaseHeaderLength);
			fileData.FileHeader.Count = Convert.ToUInt32(this.BaseHeaderLength);
			byte[] array = new byte[2];
			byte[] array2 = new byte[4];
			// The CRC16 covers the header from its start to six bytes before BaseHeaderLength. The
			// 32-bit value uses ComputeChecksum32 over that same range for versions above 6, and
			// otherwise a CRC32 that also covers the two CRC16 bytes.
			array = ByteConverter.ComputeCrc16(data.GetRange(num, this.BaseHeaderLength - num - 6).ToArray());
			if (fileData.FileVersion > 6L)
			{
				array2 = ByteConverter.ComputeChecksum32(data.GetRange(num, this.BaseHeaderLength - num - 6));
			}
			else
			{
				array2 = ByteConverter.ComputeCrc32(data.GetRange(num, this.BaseHeaderLength - num - 4).ToArray());
			}
			if (!flag)
			{
				// Header checksums are stored in computed byte order, unlike the section
				// checksums, which are reversed.
				if (array[0] != data[this.BaseHeaderLength - (6 + num3)] || array[1] != data[this.BaseHeaderLength - (5 + num3)])
				{
					return DraveFen.SDK.DraveFenIO.ERROR_CODES.FILE_CHECKSUM_ERROR;
				}
				if (array2[0] != data[this.BaseHeaderLength - (4 + num3)] || array2[1] != data[this.BaseHeaderLength - (3 + num3)] || array2[2] != data[this.BaseHeaderLength - (2 + num3)] || array2[3] != data[this.BaseHeaderLength - (1 + num3)])
				{
					return DraveFen.SDK.DraveFenIO.ERROR_CODES.FILE_CHECKSUM_ERROR;
				}
			}
			// The offset table follows the version: raw length, then offset and length pairs for
			// user data, signatures and spare. RawData has no offset field and always starts at
			// BaseHeaderLength.
			num += 4;
			if (data.Count < this.ReadLittleEndianInt(data.GetRange(num, 4)) + this.BaseHeaderLength)
			{
				ByteConverter.WriteLog(ByteConverter.GetLogPrefix() + ResourceStrings.GetString(0x22E));
				return DraveFen.SDK.DraveFenIO.ERROR_CODES.FILE_TRUNCATED;
			}
			fileData.RawData.Data = data.GetRange(this.BaseHeaderLength, (int)this.ReadLittleEndianInt(data.GetRange(num, 4)));
			fileData.RawData.Count = Convert.ToUInt32(fileData.RawData.Data.Count);
			// The raw checksum method follows the version as in the header: versions above 6 store
			// ComputeChecksum32 unreversed, and older ones store a reversed CRC32.
			if (fileData.FileVersion > 6L)
			{
				array2 = ByteConverter.ComputeChecksum32(fileData.RawData.Data.GetRange(0, fileData.RawData.Data.Count - 4));
			}
			else
			{
				array2 = this.ReverseBytes(ByteConverter.ComputeCrc32(fileData.RawData.Data.GetRange(0, fileData.RawData.Data.Count - 4).ToArray()));
			}
			if (array2[0] != fileData.RawData.Data[fileData.RawData.Data.Count - 4] || array2[1] != fileData.RawData.Data[fileData.RawData.Data.Count - 3] || array2[2] != fileData.RawData.Data[fileData.RawData.Data.Count - 2] || array2[3] != fileData.RawData.Data[fileData.RawData.Data.Count - 1])
			{
				return DraveFen.SDK.DraveFenIO.ERROR_CODES.FILE_CHECKSUM_ERROR;
			}
			num += 4;
			// A zero offset means the section is absent and it is skipped. Otherwise offset plus
			// length must fit inside the data before slicing.
			if (this.ReadLittleEndianInt(data.GetRange(num, 4)) > 0)
			{
				int num5 = this.ReadLittleEndianInt(data.GetRange(num, 4));
				int num6 = this.ReadLittleEndianInt(data.GetRange(num + 4, 4));
				if (data.Count < num5 + num6)
				{
					ByteConverter.WriteLog(ByteConverter.GetLogPrefix() + ResourceStrings.GetString(0x25D));
					return DraveFen.SDK.DraveFenIO.ERROR_CODES.FILE_TRUNCATED;
				}
				fileData.UserData.Data = data.GetRange(num5, num6);
				fileData.UserData.Count = Convert.ToUInt32(fileData.UserData.Data.Count);
				array2 = this.ReverseBytes(ByteConverter.ComputeCrc32(fileData.UserData.Data.GetRange(0, fileData.UserData.Data.Count - 4).ToArray()));
				if (array2[0] != fileData.UserData.Data[fileData.UserData.Data.Count - 4] || array2[1] != fileData.UserData.Data[fileData.UserData.Data.Count - 3] || array2[2] != fileData.UserData.Data[fileData.UserData.Data.Count - 2] || array2[3] != fileData.UserData.Data[fileData.UserData.Data.Count - 1])
				{
					return DraveFen.SDK.DraveFenIO.ERROR_CODES.FILE_CHECKSUM_ERROR;
				}
			}
			// Moves from the user-data offset field to the signature offset field.
			num += 4;
			num += 4;
			if (this.ReadLittleEndianInt(data.GetRange(num, 4)) > 0)
			{
				int num7 = this.ReadLittleEndianInt(data.GetRange(num, 4));
				int num8 = this.ReadLittleEndianInt(data.GetRange(num + 4, 4));
				if (data.Count < num7 + num8)
				{
					ByteConverter.WriteLog(ByteConverter.GetLogPrefix() + ResourceStrings.GetString(0x28E));
					return DraveFen.SDK.DraveFenIO.ERROR_CODES.FILE_TRUNCATED;
				}
				fileData.Signatures.Data = data.GetRange(num7, num8);
				fileData.Signatures.Count = Convert.ToUInt32(fileData.Signatures.Data.Count);
				array2 = this.ReverseBytes(ByteConverter.ComputeCrc32(fileData.Signatures.Data.GetRange(0, fileData.Signatures.Data.Count - 4).ToArray()));
				if (array2[0] != fileData.Signatures.Data[fileData.Signatures.Data.Count - 4] || array2[1] != fileData.Signatures.Data[fileData.Signatures.Data.Count - 3] || array2[2] != fileData.Signatures.Data[fileData.Signatures.Data.Count - 2] || array2[3] != fileData.Signatures.Data[fileData.Signatures.Data.Count - 1])
				{
					return DraveFen.SDK.DraveFenIO.ERROR_CODES.FILE_CHECKSUM_ERROR;
				}
			}
			// Moves from the signature offset field to the spare offset field.
			num += 4;
			num += 4;
			if (this.ReadLittleEndianInt(data.GetRange(num, 4)) > 0)
			{
				int num9 = this.ReadLittleEndianInt(data.GetRange(num, 4));
				int num10 = this.ReadLittleEndianInt(data.GetRange(num + 4, 4));
				if (data.Count < num9 + num10)
				{
					ByteConverter.WriteLog(ByteConverter.GetLogPrefix() + ResourceStrings.GetString(0x2C3));
					return DraveFen.SDK.DraveFenIO.ERROR_CODES.FILE_TRUNCATED;
				}
				fileData.Spare.Data = data.GetRange(num9, num10);
				fileData.Spare.Count = Convert.ToUInt32(fileData.Spare.Data.Count);
				array2 = this.ReverseBytes(ByteConverter.ComputeCrc32(fileData.Spare.Data.GetRange(0, fileData.Spare.Data.Count - 4).ToArray()));
				if (array2[0] != fileData.Spare.Data[fileData.Spare.Data.Count - 4] || array2[1] != fileData.Spare.Data[fileData.Spare.Data.Count - 3] || array2[2] != fileData.Spare.Data[fileData.Spare.Data.Count - 2] || array2[3] != fileData.Spare.Data[fileData.Spare.Data.Count - 1])
				{
					return DraveFen.SDK.DraveFenIO.ERROR_CODES.FILE_CHECKSUM_ERROR;
				}
			}
			if (flag && fileTag != this.DeviceTagExtended)
			{
				num += 4;
				num += 4;
				if (data.Count > num + 8)
				{
					int num11 = this.ReadLittleEndianInt(data.GetRange(num, 4));
					int num12 = this.ReadLittleEndianInt(data.GetRange(num + 4, 4));
					if (data.Count >= num11 + num12)
					{
						fileData.Registers.Data = data.GetRange(num11, num12);
						fileData.Registers.Count = Convert.ToUInt32(fileData.Spare.Data.Count);
					}
				}
			}
			parsedFileData = fileData;
			return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
		}

		/// <summary>
		/// Writes the value low byte first in two's complement. Example: 330 gives 74,1,0,0, and
		/// -60 gives 196,255,255,255.
		/// </summary>
		internal byte[] EncodeTimeZone(int timeZone)
		{
			byte[] array = new byte[]
			{
				0,
				0,
				0,
				(byte)((timeZone & 4278190080L) >> 24)
			};
			array[2] = (byte)((timeZone & 16711680) >> 16);
			array[1] = (byte)((timeZone & 65280) >> 8);
			array[0] = (byte)(timeZone & 255);
			return array;
		}

		/// <summary>
		/// Keeps every even-index byte, the reverse of EncodeAsciiPadded; an odd trailing byte is
		/// ignored.
		/// </summary>
		internal string DecodeAsciiBytes(List<byte> bytes)
		{
			byte[] array = new byte[bytes.Count / 2];
			for (int i = 0; i < bytes.Count / 2; i++)
			{
				array[i] = bytes[i * 2];
			}
			return System.Text.Encoding.ASCII.GetString(array);
		}

		internal void GetDataFolderPath()
		{
			string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + ResourceStrings.GetString(0x2EE);
		}

		/// <summary>
		/// Returns a new reversed array and leaves the input unchanged. It is used to store and
		/// compare CRC32 values in reversed byte order.
		/// </summary>
		internal byte[] ReverseBytes(byte[] bytes)
		{
			byte[] array = new byte[bytes.Length];
			for (int i = 0; i < bytes.Length; i++)
			{
				array[i] = bytes[bytes.Length - i - 1];
			}
			return array;
		}

		/// <summary>
		/// When LoadFile has cached more than 50 bytes on the handle, those bytes are written
		/// verbatim, and selection and extendedFormat have no effect.
		/// </summary>
		internal DraveFen.SDK.DraveFenIO.ERROR_CODES ExportFile(DraveFen.SDK.DraveFenIO.DraveFenHandle handle, string filePath, DraveFen.SDK.DraveFenIO.DataSelection selection = null, bool extendedFormat = false)
		{
			if (handle.CachedPayload != null && handle.CachedPayload.Length > 50)
			{
				return ByteConverter.WriteBytesToFile(filePath, handle.CachedPayload);
			}
			DraveFen.SDK.DraveFenIO.FileData fileData = new DraveFen.SDK.DraveFenIO.FileData();
			DraveFen.SDK.DraveFenIO.ERROR_CODES errorCode = this.BuildFileData(handle, ref fileData, selection, extendedFormat);
			if (errorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS)
			{
				return errorCode;
			}
			return this.WriteFileData(filePath, fileData);
		}

		/// <summary>
		/// Fills fileData's header, raw, user, signature and spare sections plus the offsets and
		/// total size; it writes nothing to disk. A selection passed in must have both dates set,
		/// or INVALID_SELECTED_DATES is returned before anything is built.
		/// </summary>
		internal DraveFen.SDK.DraveFenIO.ERROR_CODES BuildFileData(DraveFen.SDK.DraveFenIO.DraveFenHandle handle, ref DraveFen.SDK.DraveFenIO.FileData fileData, DraveFen.SDK.DraveFenIO.DataSelection selection = null, bool extendedFormat = false)
		{
			if (selection != null && selection.SelectionStart != DateTime.MinValue && selection.SelectionEnd != DateTime.MinValue)
			{
				handle.SelectionStartTime = selection.SelectionStart;
				handle.SelectionEndTime = selection.SelectionEnd;
			}
			else
			{
				if (selection != null)
				{
					return DraveFen.SDK.DraveFenIO.ERROR_CODES.INVALID_SELECTED_DATES;
				}
			}
			fileData.FileOffsets.RawData = (uint)this.BaseHeaderLength;
			int num;
			List<byte> list;
			if (handle.Channel.FirmwareVersion == 7)
			{
				// num is the offset-table size that follows the 27-byte tag area, so num2 = 27 +
				// 38 = 65, matching BaseHeaderLength as the RawData start. This holds only while
				// tag plus prefix fit in 27 bytes.
				num = 38;
				list = new List<byte>(System.Text.Encoding.ASCII.GetBytes(this.DeviceTagFirmwareSeven));
			}
			else if ((handle.Device.FirmwareVersion > 5 && handle.Device.FirmwareVersion < 9) || handle.Device.FirmwareVersion > 11)
			{
				num = 38;
				list = new List<byte>(System.Text.Encoding.ASCII.GetBytes(this.DeviceTagModern));
			}
			else
			{
				num = 38;
				list = new List<byte>(System.Text.Encoding.ASCII.GetBytes(this.DeviceTagSecondary));
			}
			// count marks the end of tag plus prefix, where the header checksums start. That
			// matches ParseFileData's start for tags whose version follows the prefix directly.
			list.AddRange(this.FileHeaderPrefix);
			int num2 = 0;
			int count = list.Count;
			while (list.Count < FileHeaderSize)
			{
				list.Add(0);
			}
			num2 = list.Count + num;
			// The first matching case sets the version word, so the TRID307FW check takes priority
			// over the firmware-number checks.
			if (handle.Channel.FirmwareVersion == 7)
			{
				list.AddRange(this.PadBytes(4352u, 4));
			}
			else if (handle.Device.DeviceID == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRID307FW)
			{
				list.AddRange(this.PadBytes(4u, 4));
			}
			else if (handle.Device.FirmwareVersion == 2)
			{
				list.AddRange(this.PadBytes(5u, 4));
			}
			else if ((handle.Device.FirmwareVersion > 5 && handle.Device.FirmwareVersion < 9) || handle.Device.FirmwareVersion > 11)
			{
				list.AddRange(this.PadBytes(4096u, 4));
			}
			else if (handle.Device.FirmwareVersion == 4)
			{
				list.AddRange(this.PadBytes(6u, 4));
			}
			else
			{
				list.AddRange(this.PadBytes(3u, 4));
			}
			List<byte> list2 = new List<byte>();
			List<byte> list3;
			try
			{
				list2 = this.BuildDeviceInfoSection(handle);
			}
			catch (Exception obj)
			{
				ByteConverter.WriteLog(ByteConverter.GetLogPrefix() + ResourceStrings.GetString(0x355) + ByteConverter.GetLogPrefix() + obj.ToString());
				return DraveFen.SDK.DraveFenIO.ERROR_CODES.UNSUPPORTED_FILE;
			}
			try
			{
				list3 = this.BuildMemorySection(handle);
			}
			catch (Exception obj2)
			{
				ByteConverter.WriteLog(ByteConverter.GetLogPrefix() + ResourceStrings.GetString(0x390) + ByteConverter.GetLogPrefix() + obj2.ToString());
				return DraveFen.SDK.DraveFenIO.ERROR_CODES.UNSUPPORTED_FILE;
			}
			fileData.RawData.Data.AddRange(list2);
			fileData.RawData.Data.AddRange(list3);
			// The raw checksum method must match the version written above: the firmware cases
			// here write versions 4096 or 4352, which ParseFileData treats as above 6 and checks
			// with ComputeChecksum32 unreversed.
			if ((handle.Device.FirmwareVersion > 5 && handle.Device.FirmwareVersion < 9) || handle.Device.FirmwareVersion > 11 || handle.Channel.FirmwareVersion == 7)
			{
				fileData.RawData.Data.AddRange(ByteConverter.ComputeChecksum32(fileData.RawData.Data));
			}
			else
			{
				fileData.RawData.Data.AddRange(this.ReverseBytes(ByteConverter.ComputeCrc32(fileData.RawData.Data.ToArray())));
			}
			fileData.RawData.Count = Convert.ToUInt32(fileData.RawData.Data.Count);
			list.AddRange(this.PadBytes(fileData.RawData.Count, 4));
			// User data is taken from the handle's RawItemData; an empty one is written as zero
			// offset and length.
			fileData.UserData = handle.RawItemData;
			if (fileData.UserData.Count > 0U)
			{
				// Each offset adds the sizes of the sections before it. Example: 65 plus 500 raw
				// bytes puts user data at 565, and signatures follow after the user bytes.
				fileData.FileOffsets.UserData = Convert.ToUInt32((long)num2 + (long)((ulong)fileData.RawData.Count));
				list.AddRange(this.PadBytes(fileData.FileOffsets.UserData, 4));
				list.AddRange(this.PadBytes(fileData.UserData.Count, 4));
			}
			else
			{
				list.AddRange(this.PadBytes(0u, 4));
				list.AddRange(this.PadBytes(0u, 4));
			}
			fileData.Signatures.Data = this.BuildSignatureSection(handle);
			fileData.Signatures.Count = Convert.ToUInt32(fileData.Signatures.Data.Count);
			if (fileData.Signatures.Count > 0U)
			{
				fileData.FileOffsets.Signatures = Convert.ToUInt32((long)num2 + (long)((ulong)fileData.RawData.Count) + (long)((ulong)fileData.UserData.Count));
				list.AddRange(this.PadBytes(fileData.FileOffsets.Signatures, 4));
				list.AddRange(this.PadBytes(fileData.Signatures.Count, 4));
			}
			else
			{
				list.AddRange(this.PadBytes(0u, 4));
				list.AddRange(this.PadBytes(0u, 4));
			}
			try
			{
				fileData.Spare.Data = this.BuildSpareSection(handle);
				fileData.Spare.Count = Convert.ToUInt32(fileData.Spare.Data.Count);
			}
			catch (Exception obj3)
			{
				ByteConverter.WriteLog(ByteConverter.GetLogPrefix() + ResourceStrings.GetString(0x3C7) + ByteConverter.GetLogPrefix() + obj3.ToString());
				return DraveFen.SDK.DraveFenIO.ERROR_CODES.UNSUPPORTED_FILE;
			}
			// The spare offset and length are always written because BuildSpareSection never
			// returns an empty list.
			fileData.FileOffsets.Spare = Convert.ToUInt32((long)num2 + (long)((ulong)fileData.RawData.Count) + (long)((ulong)fileData.UserData.Count) + (long)((ulong)fileData.Signatures.Count));
			list.AddRange(this.PadBytes(fileData.FileOffsets.Spare, 4));
			list.AddRange(this.PadBytes(Convert.ToUInt32(fileData.Spare.Count), 4));
			// The CRC16 covers the header from count onward. Newer firmware then adds
			// ComputeChecksum32 over the same range without the two CRC16 bytes, and older
			// firmware adds CRC32 including them, which is the order ParseFileData checks.
			list.AddRange(ByteConverter.ComputeCrc16(list.GetRange(count, list.Count - count).ToArray()));
			if ((handle.Device.FirmwareVersion > 5 && handle.Device.FirmwareVersion < 9) || handle.Device.FirmwareVersion > 11 || handle.Channel.FirmwareVersion == 7)
			{
				list.AddRange(ByteConverter.ComputeChecksum32(list.GetRange(count, list.Count - count - 2)));
			}
			else
			{
				list.AddRange(ByteConverter.ComputeCrc32(list.GetRange(count, list.Count - count).ToArray()));
			}
			fileData.FileHeader.Data.AddRange(list);
			fileData.SizeInBytes = Convert.ToUInt32((long)num2 + (long)((ulong)fileData.RawData.Count) + (long)((ulong)fileData.UserData.Count) + (long)((ulong)fileData.Signatures.Count) + (long)((ulong)fileData.Spare.Count) + (long)((ulong)fileData.Registers.Count));
			return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
		}

		/// <summary>
		/// FileMode.Create replaces any existing file. Sections are written in file order, and an
		/// exception is logged and reported as ACCESS_FILE, which can leave a partly written file.
		/// </summary>
		internal DraveFen.SDK.DraveFenIO.ERROR_CODES WriteFileData(string filePath, DraveFen.SDK.DraveFenIO.FileData fileData)
		{
			DraveFen.SDK.DraveFenIO.ERROR_CODES result;
			try
			{
				using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
				{
					using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
					{
						binaryWriter.Write(fileData.FileHeader.Data.ToArray());
						binaryWriter.Write(fileData.RawData.Data.ToArray());
						binaryWriter.Write(fileData.UserData.Data.ToArray());
						binaryWriter.Write(fileData.Signatures.Data.ToArray());
						binaryWriter.Write(fileData.Spare.Data.ToArray());
						binaryWriter.Write(fileData.Registers.Data.ToArray());
						binaryWriter.Flush();
					}
				}
			}
			catch (Exception ex)
			{
				ByteConverter.WriteLog(ByteConverter.GetLogPrefix() + ex.ToString());
				result = DraveFen.SDK.DraveFenIO.ERROR_CODES.ACCESS_FILE;
				return result;
			}
			result = DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
			return result;
		}

		/// <summary>
		/// Writes the export tag, the prefix, version 3, a 4-byte length and the data. No offset
		/// table or checksums are added.
		/// </summary>
		internal DraveFen.SDK.DraveFenIO.ERROR_CODES WriteRawBytes(string filePath, List<byte> data)
		{
			DraveFen.SDK.DraveFenIO.ERROR_CODES result;
			List<byte> list = new List<byte>();
			list.AddRange(System.Text.Encoding.ASCII.GetBytes(this.ExportHeaderTag));
			list.AddRange(this.FileHeaderPrefix);
			list.AddRange(this.PadBytes(3u, 4));
			list.AddRange(this.PadBytes(Convert.ToUInt32(data.Count), 4));
			list.AddRange(data);
			try
			{
				using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
				{
					using (BinaryWriter binaryWriter = new BinaryWriter(fileStream))
					{
						binaryWriter.Write(list.ToArray());
						binaryWriter.Flush();
					}
				}
			}
			catch (Exception ex)
			{
				ByteConverter.WriteLog(ByteConverter.GetLogPrefix() + ex.ToString());
				result = DraveFen.SDK.DraveFenIO.ERROR_CODES.ACCESS_FILE;
				return result;
			}
			result = DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
			return result;
		}

		/// <summary>
		/// ReverseRangeBounds[0] is the start index and [1] the count, shifted by 2 when
		/// offsetByTwo is set. The window is bit-reversed byte by byte and then written back in
		/// reverse order, so [a,b,c] becomes [rev(c),rev(b),rev(a)]. The list is changed in place
		/// and also returned.
		/// </summary>
		internal static List<byte> ReverseRange(DraveFen.SDK.DraveFenIO.DraveFenHandle handle, List<byte> data, bool offsetByTwo = false)
		{
			byte[] array = new byte[handle.FirmwareInfo.ReverseRangeBounds[1]];
			int num = 0;
			if (offsetByTwo)
			{
				num = 2;
			}
			for (int i = 0; i < (int)handle.FirmwareInfo.ReverseRangeBounds[1]; i++)
			{
				array[i] = ByteConverter.ReverseBits(data[Convert.ToInt32(handle.FirmwareInfo.ReverseRangeBounds[0] + i + num)]);
			}
			for (int j = 0; j < (int)handle.FirmwareInfo.ReverseRangeBounds[1]; j++)
			{
				data[Convert.ToInt32(handle.FirmwareInfo.ReverseRangeBounds[0] + j + num)] = array[array.Length - (j + 1)];
			}
			return data;
		}

		/// <summary>
		/// Builds the same bytes as ExportFile but into the caller's list, which is cleared first
		/// and can be left partly filled on failure. No Registers bytes are appended, and any
		/// exception is reported as ACCESS_FILE.
		/// </summary>
		internal DraveFen.SDK.DraveFenIO.ERROR_CODES GetFileBytes(DraveFen.SDK.DraveFenIO.DraveFenHandle handle, ref List<byte> data, DraveFen.SDK.DraveFenIO.DataSelection selection = null)
		{
			DraveFen.SDK.DraveFenIO.ERROR_CODES result;
			try
			{
				data.Clear();
				if (handle.CachedPayload != null && handle.CachedPayload.Length > 50)
				{
					data.AddRange(handle.CachedPayload);
				}
				else
				{
					DraveFen.SDK.DraveFenIO.FileData fileData = new DraveFen.SDK.DraveFenIO.FileData();
					DraveFen.SDK.DraveFenIO.ERROR_CODES errorCode = this.BuildFileData(handle, ref fileData, selection, false);
					if (errorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS)
					{
						result = errorCode;
						return result;
					}
					data.AddRange(fileData.FileHeader.Data.ToArray());
					data.AddRange(fileData.RawData.Data.ToArray());
					data.AddRange(fileData.UserData.Data.ToArray());
					data.AddRange(fileData.Signatures.Data.ToArray());
					data.AddRange(fileData.Spare.Data.ToArray());
				}
			}
			catch (Exception ex)
			{
				ByteConverter.WriteLog(ByteConverter.GetLogPrefix() + ex.ToString());
				result = DraveFen.SDK.DraveFenIO.ERROR_CODES.ACCESS_FILE;
				return result;
			}
			result = DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
			return result;
		}
	}
}
