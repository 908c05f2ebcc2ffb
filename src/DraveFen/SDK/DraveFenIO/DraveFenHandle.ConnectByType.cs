/*
 * Connect sets up the handle for a device type given in code instead of read from hardware. A
 * switch picks the firmware version, major revision, product id, log buffer size, temperature
 * index, logging modes and lite flag, and CreateDeviceWithOptions builds the device from them.
 * When a raw data buffer is passed and the type was known, it checks the firmware profile, loads
 * the buffers, reads a product id back out of the raw data, builds header bytes, and parses the
 * log through ReadLogData. ResetState clears the error details and the loaded flag, and sets the
 * code to DEVICE_NOT_FOUND.
 */
using System;
using System.Collections.Generic;
using DraveFen.SDK.DraveFenIO;

namespace DraveFen.SDK.DraveFenIO
{
	public partial class DraveFenHandle : BaseObject, IDisposable
	{
		/// <summary>
		/// If potentialBuffer is null, only the device object is created. The value 255 in
		/// enableFlag and revMinorOverwrite means "not given": the revision stays as the switch set
		/// it, and the minor revision becomes 0.
		/// </summary>
		internal ERROR_CODES Connect(DEVICE_TYPE passType, byte[] serialNumberBuffer = null, byte[] potentialBuffer = null, byte enableFlag = 255, byte revMinorOverwrite = 255)
		{
			this.ErrorCode = ERROR_CODES.SUCCESS;
			byte firmwareVersion = 0;
			byte revMajor = 0;
			ushort prodID = 0;
			byte loggingModes = 0;
			uint logBufferSize = 0;
			byte temperatureIndex = 0;
			bool isliteUnit = false;
			// An unlisted type falls to default and sets UNSUPPORTED_DEVICE. The device is still
			// created, with the zero values set above, but the buffer branch below is skipped
			// because ErrorCode is no longer SUCCESS.
			switch (passType)
			{
				case DEVICE_TYPE.TRIX8:
					firmwareVersion = 1;
					logBufferSize = 8096;
					temperatureIndex = 6;
					revMajor = 4;
					break;
				case DEVICE_TYPE.TRIX16:
					firmwareVersion = 1;
					logBufferSize = 16288;
					temperatureIndex = 6;
					revMajor = 4;
					break;
				case DEVICE_TYPE.TREX8:
					firmwareVersion = 1;
					logBufferSize = 8096;
					temperatureIndex = 6;
					prodID = 1;
					revMajor = 4;
					break;
				case DEVICE_TYPE.TREL8:
					firmwareVersion = 1;
					logBufferSize = 8096;
					temperatureIndex = 6;
					prodID = 2;
					revMajor = 4;
					break;
				case DEVICE_TYPE.HAXO8:
					firmwareVersion = 2;
					logBufferSize = 8132;
					revMajor = 2;
					break;
				case DEVICE_TYPE.SRIC4:
					firmwareVersion = 3;
					logBufferSize = 4000;
					prodID = 2;
					isliteUnit = true;
					loggingModes = 1;
					revMajor = 1;
					break;
				case DEVICE_TYPE.SRIL8:
					firmwareVersion = 3;
					logBufferSize = 8096;
					prodID = 1;
					isliteUnit = true;
					loggingModes = 1;
					revMajor = 1;
					break;
				case DEVICE_TYPE.TRIL8:
					firmwareVersion = 3;
					logBufferSize = 8096;
					prodID = 1;
					revMajor = 1;
					break;
				case DEVICE_TYPE.TRID307R:
					firmwareVersion = 5;
					logBufferSize = 7840;
					prodID = 0;
					revMajor = 1;
					break;
				case DEVICE_TYPE.TRID307F:
					firmwareVersion = 5;
					logBufferSize = 7840;
					prodID = 1;
					revMajor = 1;
					break;
				case DEVICE_TYPE.TRID307FW:
					firmwareVersion = 5;
					logBufferSize = 7840;
					prodID = 2;
					revMajor = 1;
					break;
				case DEVICE_TYPE.PTID307F:
					firmwareVersion = 5;
					logBufferSize = 7840;
					prodID = 3;
					revMajor = 1;
					break;
				case DEVICE_TYPE.TRED307R:
					firmwareVersion = 5;
					logBufferSize = 7840;
					prodID = 8;
					revMajor = 1;
					break;
				case DEVICE_TYPE.TRED307F:
					firmwareVersion = 5;
					logBufferSize = 7840;
					prodID = 9;
					revMajor = 1;
					break;
				case DEVICE_TYPE.PTED307F:
					firmwareVersion = 5;
					logBufferSize = 7840;
					prodID = 10;
					revMajor = 1;
					break;
				case DEVICE_TYPE.TRED3016R:
					firmwareVersion = 5;
					logBufferSize = 16032;
					prodID = 11;
					revMajor = 2;
					break;
				case DEVICE_TYPE.USRIC8:
					firmwareVersion = 6;
					logBufferSize = 8128;
					prodID = 4096;
					isliteUnit = true;
					loggingModes = 1;
					revMajor = 6;
					break;
				case DEVICE_TYPE.UTRIX16:
					firmwareVersion = 6;
					logBufferSize = 16256;
					prodID = 4113;
					revMajor = 6;
					break;
				case DEVICE_TYPE.USRIC4:
					firmwareVersion = 6;
					logBufferSize = 4064;
					prodID = 4098;
					isliteUnit = true;
					loggingModes = 1;
					revMajor = 1;
					break;
				case DEVICE_TYPE.USRIC4P:
					firmwareVersion = 4;
					logBufferSize = 4064;
					prodID = 4146;
					isliteUnit = true;
					loggingModes = 1;
					revMajor = 0;
					break;
				case DEVICE_TYPE.UTRIX16M:
					firmwareVersion = 6;
					logBufferSize = 16256;
					prodID = 4369;
					revMajor = 6;
					break;
				case DEVICE_TYPE.USRIC8M:
					firmwareVersion = 6;
					logBufferSize = 8128;
					prodID = 4352;
					isliteUnit = true;
					loggingModes = 1;
					revMajor = 6;
					break;
				case DEVICE_TYPE.USRIC16M:
					firmwareVersion = 6;
					logBufferSize = 16256;
					prodID = 4097;
					isliteUnit = true;
					loggingModes = 1;
					revMajor = 6;
					break;
				case DEVICE_TYPE.USRID16:
					firmwareVersion = 7;
					logBufferSize = 16256;
					prodID = 4225;
					revMajor = 2;
					break;
				case DEVICE_TYPE.UTRID16:
					firmwareVersion = 7;
					logBufferSize = 16256;
					prodID = 4129;
					revMajor = 0;
					break;
				case DEVICE_TYPE.UTRED30WIFI:
					firmwareVersion = 8;
					logBufferSize = 16256;
					prodID = 4209;
					revMajor = 0;
					break;
				case DEVICE_TYPE.UTRED3016R:
					firmwareVersion = 8;
					logBufferSize = 16256;
					prodID = 4465;
					revMajor = 0;
					break;
				case DEVICE_TYPE.TREL3016R:
					firmwareVersion = 5;
					logBufferSize = 16032;
					prodID = 13;
					revMajor = 2;
					break;
				case DEVICE_TYPE.UHADO16:
					firmwareVersion = 12;
					logBufferSize = 16256;
					prodID = 4193;
					revMajor = 0;
					break;
				default:
					this.ErrorCode = ERROR_CODES.UNSUPPORTED_DEVICE;
					break;
			}
			
			// Any enableFlag other than 255 replaces the major revision with 255. That value then
			// reaches CreateDeviceWithOptions, both FirmwareProfile builds and RevisionMajor.
			if (enableFlag != 255)
			{
				revMajor = 255;
			}
			
			this.Device = this.CreateDeviceWithOptions(firmwareVersion, revMajor, prodID, loggingModes, logBufferSize, temperatureIndex, isliteUnit);
			this.Device.LogBufferSize = logBufferSize;

			if ((potentialBuffer != null) && (this.ErrorCode == ERROR_CODES.SUCCESS))
			{
				bool BuildCompatable = false;
				// This first profile, built with 255 as its last argument, is used to check
				// compatibility and to supply the lookup offsets. It is rebuilt further down once
				// the setup size has been read.
				this.FirmwareInfo = new Devices.FirmwareProfile(firmwareVersion, revMajor, ref BuildCompatable, 255);

				if (!BuildCompatable)
				{
					this.ErrorCode = ERROR_CODES.UNSUPPORTED_FIRMWARE;
					return this.ErrorCode;
				}

				this.Channel = new Devices.FtdiInterface(new PortInfo(), 0);
				this.firmwareParsed = true;

				// serialNumberBuffer must not be null here, since List.AddRange throws
				// ArgumentNullException on null.
				this.Device.DataBuffer.AddRange(serialNumberBuffer);
				this.Device.RawData.AddRange(potentialBuffer);
				List<byte> verifyHardwareSN = new List<byte>();

				if (this.FirmwareInfo.Capabilities[0] != 0)
				{

					// Capabilities[0] gives the offset of a 6-byte block in the raw data. GetRange
					// throws if the raw data is shorter than that offset plus 6.
					verifyHardwareSN = this.Device.RawData.GetRange(Convert.ToInt32(this.FirmwareInfo.Capabilities[0]), 6);
					if (this.FirmwareInfo.Capabilities[1] == 1)
					{
						prodID = verifyHardwareSN[0];
					}
					else
					{
						// This reads the first two bytes little-endian and clears the top bit. For
						// example, 0x34, 0x92 gives 0x9234, which & 0x7FFF turns into 0x1234
						// (4660).
						prodID = Convert.ToUInt16(((verifyHardwareSN[1] << 8) + verifyHardwareSN[0]) & 0x7FFF);
					}

				}
				else
				{
					// With no capability offset, the block offset comes from DRevolutionLookup[0],
					// or from TemperatureIndexLookup[0] if that is zero.
					uint revolutionByte = this.FirmwareInfo.DRevolutionLookup[0];

					if (revolutionByte == 0)
					{
						revolutionByte = this.FirmwareInfo.TemperatureIndexLookup[0];
					}

					verifyHardwareSN = this.Device.RawData.GetRange((int)revolutionByte, 6);

					if (this.FirmwareInfo.DRevolutionLookup[0] != 0)
					{
						// The product id becomes element 1 of the nibble split of the block's
						// first byte.
						prodID = Devices.ByteConverter.ToNibbles(verifyHardwareSN[0])[1];
					}
					else if (firmwareVersion == 2)
					{
						// Firmware version 2 (HAXO8) forces the id to 0. Other versions that reach
						// this point keep the id from the switch.
						prodID = 0;
					}

				}

				this.Device.FirmwareVersion = firmwareVersion;
				this.Device.RevisionMajor = revMajor;
				this.Device.RevisionMinor = revMinorOverwrite != 255 ? (ushort)revMinorOverwrite : (ushort)0;
				this.Device.ProductID = prodID;

				// Version 6 covers USRIC8, UTRIX16, USRIC4, UTRIX16M, USRIC8M and USRIC16M.
				// ApplyUDeviceSettings gets the device by ref, after its version fields are set.
				if (this.Device.FirmwareVersion == 6)
				{
					Devices.ByteConverter.ApplyUDeviceSettings(ref this.Device);
				}

				// Byte 2 packs enableFlag << 4 plus revMinorOverwrite, and the byte cast keeps the
				// low 8 bits. With both at 255, the sum is 4335 (0x10EF), which becomes 0xEF. Byte
				// 4 is copied from the raw data at ErrorDetectLookup[0]. Bytes 11 and 12 are the
				// first two bytes GetBytes returns for logBufferSize.
				this.Device.HeaderBytes = new byte[]
				{ 
					107, (byte)firmwareVersion, 
					(byte)((enableFlag << 4) + revMinorOverwrite), 0,
					this.Device.RawData[Convert.ToInt32(this.FirmwareInfo.ErrorDetectLookup[0])],
					0, 0x01, 0, 0, 0, 0, 
					Devices.ByteConverter.GetBytes(logBufferSize, false)[0],
					Devices.ByteConverter.GetBytes(logBufferSize, false)[1],
					0, 0, 0, 0 
				};

				// The status flags therefore come from the raw-data byte copied into header byte
				// 4.
				this.Device.LTStatus = (Devices.StatusFlags)this.Device.HeaderBytes[4];
				this.Device.AlertStatus = Devices.DeviceFlags2.None;
				this.Device.UStatus = Devices.AccessFlags.Read;
				// The setup size is the raw-data byte at the first profile's
				// TemperatureIndexLookup offset. It becomes the last argument of the rebuilt
				// profile.
				var setupSize = this.Device.RawData[Convert.ToInt32(this.FirmwareInfo.TemperatureIndexLookup[0])];

				FirmwareInfo = new Devices.FirmwareProfile
				(firmwareVersion, revMajor, ref BuildCompatable, setupSize);
				// ReadLogData's result becomes the returned error code. Product is filled through
				// ref, and its DeviceType is then stored as deviceTypeCode.
				this.ErrorCode = this.Device.ReadLogData(this.FirmwareInfo, ref this.Product, this.Channel, this, false, false, false, false);
				this.deviceTypeCode = (uint)this.Product.DeviceType;
			}
			return this.ErrorCode;
		}

		private ERROR_CODES ResetState()
		{
			this.ErrorDetails = string.Empty;
			this.ErrorCode = ERROR_CODES.DEVICE_NOT_FOUND;
			this.dataLoaded = false;
			return this.ErrorCode;
		}
	}
}
