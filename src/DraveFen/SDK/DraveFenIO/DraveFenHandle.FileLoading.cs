/*
 * Loads a recorded device file, either from disk or from a byte list, into this handle and
 * rebuilds a device model from it. LoadFile and LoadFromBytes each parse the input into a FileData
 * and pass it to ApplyFileData. ApplyFileData calls ParseFileHeader and then has the created
 * Device read its log data through the shared Channel, FirmwareInfo and Product fields.
 * ParseFileHeader walks the raw data with one running offset, spos, and the file version chooses
 * the layout: how much leads the status header, where the firmware and boot app blocks sit, and
 * where the download time and time zone are stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using FTD2XX_NET;
using Devices;
using ByteConverter = Devices.ByteConverter;

namespace DraveFen.SDK.DraveFenIO {
	public partial class DraveFenHandle : BaseObject, IDisposable {

		/// <summary>
		/// Must run before Device.ReadLogData, because it sets Channel (for versions 7 to 4096),
		/// FirmwareInfo, Device and the download time on Product. Any exception inside, such as a
		/// GetRange past the end of the data, is caught below and turned into UNSUPPORTED_FILE.
		/// </summary>
		private ERROR_CODES ParseFileHeader(ref ProductInfo pi, FileData oFileData, DeviceFileFormat fp) {

			try {
				hasFile = true;
				int spos = 0;
				// Versions fall into three ranges: up to 6, 7 to 4096, and 4097 to 4352. Above
				// 4352 no block runs and spos stays 0.
				int FileVersion = fp.ReadLittleEndianInt(oFileData.FileHeader.Data.GetRange(fp.HeaderStartIndex, 4));
				if (FileVersion <= 6) {
					if (ParseDeviceInfo(oFileData, fp, FileVersion) != 0) {
						ByteConverter.WriteLog(ByteConverter.LogSeparator() + ResourceStrings.GetString(5682));
						ErrorCode = ERROR_CODES.UNSUPPORTED_FILE;
						return ErrorCode;
					}
					if (FileVersion > 2)
						spos += 4;
					else
						spos += 2;
					// If the first two raw bytes read as 1, a fixed 38-byte block follows.
					// Otherwise a count byte gives the block length: with version 3, spos goes 4
					// then 8, and a count of 3 moves it to 8 + 34 + 6 = 48.
					if (fp.ReadLittleEndianInt(oFileData.RawData.Data.GetRange(0,2)) == 1)
						spos += 38;
					else {
						spos +=4;
						byte TZCount=oFileData.RawData.Data[spos];
						spos += 34 + TZCount * 2;
					}
					// The byte 107 is expected 4 bytes past spos. If it is not there, the code
					// tries 32 bytes further on, then scans forward a byte at a time. A scan that
					// runs off the end throws, and the catch below returns UNSUPPORTED_FILE.
					if (oFileData.RawData.Data[spos + 4] != 107)
						if (oFileData.RawData.Data[spos + 36] == 107)
							spos += 32;
						else
							try
							{
								while (oFileData.RawData.Data[spos + 4] != 107)
									spos++;
							}
							catch
							{
								return ERROR_CODES.UNSUPPORTED_FILE;
							}

					if (FileVersion > 2)
						spos += 4;
					else
						spos += 2;
				}
				else if (FileVersion <= 4096)
				{

					// This range skips ParseDeviceInfo and builds a fresh channel with 15 zeroed
					// response bytes. Bytes 5 and 6 are filled from raw offsets 5 and 4, in
					// swapped order.
					Channel = new UsbLoggerDevice();
					Channel.responseData = new List<byte>(15);
					for (int x = 0; x < 15; x++)
					{
						Channel.responseData.Add(0);
					}

					Channel.responseData[5] = (byte)oFileData.RawData.Data[spos + 5];
					Channel.responseData[6] = (byte)oFileData.RawData.Data[spos + 4];

					spos += 8;
				}
				else if (FileVersion <= 4352)
				{
					if (ParseDeviceInfo(oFileData, fp, FileVersion) != 0)
					{
						ByteConverter.WriteLog(ByteConverter.LogSeparator() + ResourceStrings.GetString(5682));
						ErrorCode = ERROR_CODES.UNSUPPORTED_FILE;
						return ErrorCode;
					}

					// Layout for this range: skip 8 bytes, take 5 calibration bytes, then 10 ASCII
					// serial characters in a 15-byte slot. Next come 41 response bytes appended to
					// the channel, inside a 68-byte slot.
					spos += 8;
					Channel.calibrationData = oFileData.RawData.Data.GetRange(spos, 5).ToArray();
					spos += 5;
					Channel.SerialNumber = Encoding.ASCII.GetString(oFileData.RawData.Data.GetRange(spos, 10).ToArray());
					spos += 15;
					Channel.responseData.AddRange(oFileData.RawData.Data.GetRange(spos, 41));
					spos += 68;
				}

				// The status header is 17 bytes, or 58 for version 6. Its slot is wider (64 or 32
				// bytes, below), so spos moves by the slot size, not the header size.
				byte[] FileHeader = oFileData.RawData.Data.GetRange(spos, 17).ToArray();
				if (FileVersion == 6)
					FileHeader = oFileData.RawData.Data.GetRange(spos, 58).ToArray();

				HeaderBytes.Clear();
				HeaderBytes.AddRange(FileHeader);

				bool support_ltle = false;
				DeviceStatus fi = new DeviceStatus(FileHeader);
				// support_ltle is set through ref. The last argument is 0xFF here; near the end
				// the profile is rebuilt with the real boot sub-minor for firmware 1.
				FirmwareInfo = new FirmwareProfile(fi.Firmware, fi.MajorRev, ref support_ltle, 0xFF);
				if (!support_ltle)
				{
					ErrorCode = ERROR_CODES.UNSUPPORTED_FIRMWARE;
					return ErrorCode;
				}
				firmwareParsed = true;

				pi.Version = fi.Firmware.ToString(ResourceStrings.GetString(2496)) + ResourceStrings.GetString(240) + fi.MajorRev.ToString(ResourceStrings.GetString(2496)) + fi.MinorRev.ToString(ResourceStrings.GetString(2496));
				if (FileVersion == 6)
					spos += 64;
				else
					spos += 32;

				// Each app block is a 4-byte signature-info size, then a 4-byte data size, then
				// the data. The list is padded with that many zeros before the data, so sizes 16
				// and 100 give a 116-byte list with data starting at index 16.
				List<byte> fwAppData = new List<byte>();
				int appSignatureInfoSize = fp.ReadLittleEndianInt(oFileData.RawData.Data.GetRange(spos, 4));
				for (int x = 0; x < appSignatureInfoSize; x++)
				{
					fwAppData.Add(0);
				}
				spos += 4;

				int appDataSize = fp.ReadLittleEndianInt(oFileData.RawData.Data.GetRange(spos, 4));
				spos += 4;

				fwAppData.AddRange(oFileData.RawData.Data.GetRange(spos, appDataSize));

				spos += appDataSize;

				List<byte> bootAppData = new List<byte>();
				appSignatureInfoSize = fp.ReadLittleEndianInt(oFileData.RawData.Data.GetRange(spos, 4));
				for (int x = 0; x < appSignatureInfoSize; x++)
				{
					bootAppData.Add(0);
				}
				spos += 4;

				appDataSize = fp.ReadLittleEndianInt(oFileData.RawData.Data.GetRange(spos, 4));
				spos += 4;

				// spos is left at the start of the boot data. The branches below add appDataSize
				// to step past it.
				bootAppData.AddRange(oFileData.RawData.Data.GetRange(spos, appDataSize));
				UInt16 productID = fi.ProductID;
				byte bootAppVersion = 0;
				byte baseLogSize = 0;
				bool hasSenorLesLog = false;
				List<byte> productInfo = new List<byte>();
				// A nonzero fp_ProductID[0] is the offset of the product bytes in the boot data. A
				// flag of 1 means a one-byte ID; otherwise the ID is 15-bit little endian, so
				// bytes 0x34, 0x92 give 0x9234 & 0x7fff = 0x1234.
				if (FirmwareInfo.fp_ProductID[0] != 0)
				{
					productInfo = bootAppData.GetRange(Convert.ToInt32(FirmwareInfo.fp_ProductID[0]), 6);
					if (FirmwareInfo.fp_ProductID[1] == 1)
						productID = productInfo[0];
					else
						productID = Convert.ToUInt16((productInfo[1] << 8) + productInfo[0] & 0x7fff);
				}
				else
				{
					// Without that offset, the extended ID address is used, falling back to the
					// appRun address. In the six bytes read there, the positions of the log size
					// and the sensor flag differ between firmware 3 and firmware 2.
					uint idAddr = FirmwareInfo.fp_ExtendedProductID[0];
					if (idAddr == 0)
						idAddr = FirmwareInfo.fp_BootCode_appRun[0];
					productInfo = bootAppData.GetRange((int)idAddr, 6);
					if (FirmwareInfo.fp_ExtendedProductID[0] != 0)
						productID = ByteConverter.GetProductID(productInfo[0])[1];
					else if (fi.Firmware == 2)
						productID = 0;

					bootAppVersion = productInfo[2];
					if (fi.Firmware == 3)
					{
						hasSenorLesLog = (productInfo[3] & 0x10) > 0;
						baseLogSize = productInfo[5];
					}
					else if (fi.Firmware == 2)
					{
						baseLogSize = productInfo[3];
						hasSenorLesLog = (productInfo[4] & 0x10) > 0;
					}
				}

				Device = CreateDeviceWithOptions(fi.Firmware, fi.MajorRev, productID, baseLogSize, fi.LogBufSize, bootAppVersion, hasSenorLesLog);

				if (FileVersion == 6)
				{
					// Version 6 steps past the boot data and a 4-byte field, then stores a sized
					// block as the device's extended raw data.
					spos = spos+appDataSize + 4;
					appDataSize = fp.ReadLittleEndianInt(oFileData.RawData.Data.GetRange(spos, 4));
					spos += 4;

					List<byte> deviceInfo = new List<byte>();
					deviceInfo.AddRange(oFileData.RawData.Data.GetRange(spos, appDataSize));
					Device.ExtendedRawData = deviceInfo;
				}
				if (Device == null)
				{
					ErrorCode = ERROR_CODES.UNSUPPORTED_DEVICE;
					return ErrorCode;
				}

				// Only versions above 4096 with no spare data take this path: a 12-byte date
				// follows the boot data, then a 4-byte time zone.
				if (FileVersion > 4096 && oFileData.Spare.Count == 0)
				{
					spos += appDataSize;
					Product.Downloaded = fp.DecodeDateTime(oFileData.RawData.Data.GetRange(spos, 12));
					spos += 12;
					Product.DownloadedTimeZone = fp.ReadLittleEndianInt(oFileData.RawData.Data.GetRange(spos, 4));
				}
				else if (FileVersion != 4096)
				{
					if (oFileData.Spare.Count > 30)
					{
						// The spare bytes at 24, 26 and 28 are compared as ordered numbers.
						// Reversal applies when byte 24 is above 2, or when byte 24 is above 1 and
						// byte 26 is above 2. The flag passed to ReverseRange depends on the
						// device type and those bytes.
						if (oFileData.Spare.Data[24] > 1 && oFileData.Spare.Data[26] > 2 || oFileData.Spare.Data[24] > 2)
						{
							if (Device.DeviceID == DEVICE_TYPE.HAXO8 && (oFileData.Spare.Data[28] > 11 && (oFileData.Spare.Data[26] == 3 && oFileData.Spare.Data[24] == 2) || oFileData.Spare.Data[26] > 3 && oFileData.Spare.Data[24] == 2))
								bootAppData = DeviceFileFormat.ReverseRange(this, bootAppData, true);
							else
								bootAppData = DeviceFileFormat.ReverseRange(this, bootAppData, false);
						}
					}
					spos += appDataSize;

					// Reached only with spare data present. A sized LControl block comes first,
					// then the date and zone. If that read fails, only Device.Downloaded is set to
					// now.
					if (fi.Firmware == 12 && FileVersion > 4096)
					{
						spos += 4;
						appDataSize = fp.ReadLittleEndianInt(oFileData.RawData.Data.GetRange(spos, 4));
						spos += 4;

						List<byte> LControl = new List<byte>();
						LControl.AddRange(oFileData.RawData.Data.GetRange(spos, appDataSize));
						Device.ExtendedRawData = LControl;
						Device.LControl = (LCONTROL)fi.LControl;

						try
						{
							spos += appDataSize;
							Product.Downloaded = fp.DecodeDateTime(oFileData.RawData.Data.GetRange(spos, 12));
							spos += 12;
							Product.DownloadedTimeZone = fp.ReadLittleEndianInt(oFileData.RawData.Data.GetRange(spos, 4));
						}
						catch
						{
							Device.Downloaded = DateTime.Now;
						}
					}
					else
					{
						// This test uses the FileData version, not the header version read above.
						// At 1 or more, a 16-byte device time is read; above 1, a 12-byte date and
						// a 4-byte zone follow it.
						if (oFileData.FileVersion > 0)
						{
							try
							{
								Device.Downloaded = fp.DecodeDateTime(oFileData.RawData.Data.GetRange(spos, 16));
							}
							catch
							{
								Device.Downloaded = DateTime.Now;
							}
						}
						try
						{
							if (oFileData.FileVersion > 1)
							{
								spos += 16;
								DateTime downlodaed = fp.DecodeDateTime(oFileData.RawData.Data.GetRange(spos, 12));
								spos += 12;
								int timezone = fp.ReadLittleEndianInt(oFileData.RawData.Data.GetRange(spos, 4));
								// With a zero zone, the zone is taken from the gap to the device
								// time, rounded to 15 minutes: 125 minutes gives 125 / 15 = 8.33,
								// which rounds to 8, so 120. A gap of 960 minutes or more falls
								// back to the device time with zone 0.
								if (timezone != 0 && downlodaed != Product.Downloaded)
								{
									Product.Downloaded = downlodaed;
									Product.DownloadedTimeZone = timezone;
								}
								else if (timezone == 0 && downlodaed != Product.Downloaded)
								{
									int zone = (int)(downlodaed - Device.Downloaded).TotalMinutes;
									if (zone < 960)
									{
										Product.Downloaded = downlodaed;
										Product.DownloadedTimeZone = (int)(Math.Round(zone / 15.0, 0) * 15);
									}
									else
									{
										Product.Downloaded = Device.Downloaded;
										Product.DownloadedTimeZone = 0;
									}
								}
								else
								{
									Product.Downloaded = Device.Downloaded;
									Product.DownloadedTimeZone = 0;
								}
							}
							else
								Product.Downloaded = Device.Downloaded;
						}
						catch
						{
							Product.Downloaded = DateTime.UtcNow;
						}
						try
						{
							if (oFileData.Spare.Count > 14)
							{
								// Two 5-byte selection times are read at spare offsets 4 and 9. A
								// decode failure leaves them unchanged.
								SelectionStartTime = fp.DecodeDateTime(oFileData.Spare.Data.GetRange(4, 5));
								SelectionEndTime = fp.DecodeDateTime(oFileData.Spare.Data.GetRange(9, 5));
							}
						}
						catch
						{
						}
					}
				}
				else
				{
					// Version exactly 4096 has the same LControl-then-time layout as the firmware
					// 12 path. On failure it sets Product.Downloaded to UTC now.
					try
					{
						spos += appDataSize;
						spos += 4;
						appDataSize = fp.ReadLittleEndianInt(oFileData.RawData.Data.GetRange(spos, 4));
						spos += 4;

						List<byte> LControl = new List<byte>();
						LControl.AddRange(oFileData.RawData.Data.GetRange(spos, appDataSize));
						Device.ExtendedRawData = LControl;
						Device.LControl = (LCONTROL)fi.LControl;

						spos += appDataSize;
						Product.Downloaded = fp.DecodeDateTime(oFileData.RawData.Data.GetRange(spos, 12));
						spos += 12;
						Product.DownloadedTimeZone = fp.ReadLittleEndianInt(oFileData.RawData.Data.GetRange(spos, 4));
					}
					catch
					{
						Product.Downloaded = DateTime.UtcNow;
					}
				}

				Device.FirmwareVersion = fi.Firmware;
				Device.RevisionMajor = fi.MajorRev;
				Device.RevisionMinor = fi.MinorRev;
				Device.ProductID = productID;
				if (Device.FirmwareVersion == 6)
				{
					ByteConverter.LtmGetRefCurve(ref Device);
				}

				Device.LogBufferSize = fi.LogBufSize;
				Device.HeaderBytes = FileHeader;

				Device.LTStatus = (StatusFlags)fi.LStatus;
				Device.AlertStatus = (DeviceFlags2)fi.AStatus;
				Device.UStatus = (AccessFlags)fi.UStatus;
				Device.DataBuffer = fwAppData;
				Device.RawData = bootAppData;
				// The boot sub-minor version is read from the boot data at the appRun address.
				// Firmware 1 with a value below 2 gets a profile built with that value instead of
				// 0xFF.
				int major = Convert.ToInt32(FirmwareInfo.fp_BootCode_appRun[0]);
				byte bootVersionSubMinor = Device.RawData[major];

				if (fi.Firmware == 1 && bootVersionSubMinor < 2)
					FirmwareInfo = new FirmwareProfile(fi.Firmware, fi.MajorRev, ref support_ltle, bootVersionSubMinor);
			}
			catch (Exception e)
			{
				ByteConverter.WriteLog(ByteConverter.LogSeparator() + ResourceStrings.GetString(5753) + ByteConverter.LogSeparator() + e.ToString());
				ErrorCode = ERROR_CODES.UNSUPPORTED_FILE;
				return ErrorCode;
			}

			return ERROR_CODES.SUCCESS;
		}

		internal void OnDeviceReadComplete(object sender, EventArgs ea)
		{
			// Clears the pending flag before verifying the channel.
			CommErrorPending = false;
			bool a=Channel.Verify();
		}
		internal ERROR_CODES CheckCommError()
		{
			// Opens the channel and maps its last alarm code. Any code other than NONE is recorded
			// and returned as ACCESS_COMMS.
			Channel.Open(false);
			if (Channel.LastCommError == AlarmCode.NONE)
				return ERROR_CODES.SUCCESS;
			else
			{
				RecordCommError();
				ErrorCode = ERROR_CODES.ACCESS_COMMS;
				return ErrorCode;
			}
		}

		internal ERROR_CODES LoadFile(string filePath, SENSOR_SCALE scale)
		{
			try
			{
				// A missing file returns ACCESS_FILE without changing ErrorCode or ErrorDetails.
				if (!System.IO.File.Exists(filePath))
				{
					return ERROR_CODES.ACCESS_FILE;
				}
				FileData oFileData = new FileData();
				string ErrorString = "";
				DeviceFileFormat fp = new DeviceFileFormat();
				ErrorCode = fp.LoadFile(filePath, ref oFileData, ref ErrorString, this);
				ErrorDetails = ErrorString;
				if (ErrorCode != ERROR_CODES.SUCCESS)
					return ErrorCode;
				ErrorCode = ApplyFileData(oFileData, scale, fp);
				// A checksum error still counts as loaded: the path is kept as the product key and
				// the user name is updated. The checksum error takes precedence over the update
				// result.
				if (ErrorCode == ERROR_CODES.SUCCESS || ErrorCode == ERROR_CODES.MEMORY_CHECKSUM_ERROR)
				{
					connectedProductKey = filePath;
					var updateResult = UserServer.UpdateUserName(filePath);
					if (ErrorCode == ERROR_CODES.SUCCESS)
						ErrorCode = updateResult;
				}

				return ErrorCode;
			}
			catch (Exception e)
			{
				ByteConverter.WriteLog(ByteConverter.LogSeparator() + ResourceStrings.GetString(5810) + ByteConverter.LogSeparator() + e.ToString());
				ErrorDetails = ResourceStrings.GetString(5863);
				return ERROR_CODES.ACCESS_FILE;
			}
		}
		private ERROR_CODES ApplyFileData(FileData oFileData, SENSOR_SCALE scale, DeviceFileFormat fp)
		{
			try
			{
				SensorScale = scale;

				ErrorCode = ParseFileHeader(ref Product, oFileData, fp);

				if (ErrorCode != ERROR_CODES.SUCCESS)
					return ErrorCode;

				// FromFile is set before ReadLogData so the device reads from the loaded data. The
				// reader is given the channel built during header parsing.
				Device.FromFile = true;
				ErrorCode = Device.ReadLogData(FirmwareInfo, ref Product, Channel, this, true, false, false, false);
				// deviceTypeCode is set even when ReadLogData returned an error.
				deviceTypeCode = (uint)Product.DeviceType;

				if (oFileData.Signatures.Count > 0)
				{
					Signatures = fp.ParseDigitalSignatures(oFileData.Signatures.Data);
				}
				return ErrorCode;
			}
			catch
			{
				ErrorDetails = ResourceStrings.GetString(5938);
				return ERROR_CODES.ACCESS_FILE;
			}
		}

		internal ERROR_CODES LoadFromBytes(List<byte> oAppData, SENSOR_SCALE scale, string filePath)
		{
			try
			{

				// The parser works on a copy; the original list is what gets cached as the
				// payload.
				List<byte> oFileData = new List<byte>(oAppData);
				FileData oFile = new FileData();
				string ErrorString = "";
				DeviceFileFormat fp = new DeviceFileFormat();
				ErrorCode = fp.ParseFileData(oFileData, ref oFile, ref ErrorString);
				ErrorDetails = ErrorString;
				if (ErrorCode != ERROR_CODES.SUCCESS)
				{
					return ErrorCode;
				}
				ErrorCode = ApplyFileData(oFile, scale, fp);
				if (ErrorCode == ERROR_CODES.SUCCESS || ErrorCode == ERROR_CODES.MEMORY_CHECKSUM_ERROR)
				{
					CachedPayload = oAppData.ToArray();
				}

				// Only a full success with a non-empty filePath updates the user name. That result
				// then replaces the returned code.
				if (ErrorCode == ERROR_CODES.SUCCESS && filePath != "")
				{
					ErrorCode = UserServer.UpdateUserName(filePath);
					CachedPayload = oAppData.ToArray();
				}
				return ErrorCode;
			}
			catch
			{
				ErrorDetails = ResourceStrings.GetString(5863);
				return ERROR_CODES.ACCESS_FILE;
			}
		}
	}
}
