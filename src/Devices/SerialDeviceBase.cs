/*
 * Implements the serial-link layer of a device driver. It holds the link state (speeds, firmware
 * identity, data limits, alarm code) and turns memory, record and command requests into
 * DeviceConnection frames built by CommandBuilder. Nearly every operation builds a frame, passes
 * it through ExchangeFrame or Transfer with an expected reply length and reply code, disposes it,
 * and derives its result from the reply via ByteConverter. ResetState sets FirmwareVersion back to
 * 0, which lets the next ParseInterfaceInfo decode the firmware identity. That decode sets
 * MaxDataBytes, the baud limits and ChipID, and these in turn steer ReadMemory chunking and
 * ReadRecords speed changes. LastCommError is the shared status: most calls clear it first, and
 * callers inspect it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Management;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
	internal abstract partial class SerialDeviceBase : DriverBase, IDisposable
	{
		private DateTime portOpened;

		private uint ltaLock;

		private uint syncI2CLock;

		private DateTime startLtaLock;

		private DateTime startSyncI2CLock;

		private LED_MODE ledMode;

		private AlarmCode lastCommError;

		private bool disposed;

		private SlotOffset maxBaudCode;

		private INTERFACE_SPEED maxBaudRate;

		private INTERFACE_SPEED retryBaudRate;

		private ParityMode chipId;

		private ushort portIndex;

		private int maxDataBytes;

		private bool validHandle;

		private string serialNumber;

		private string usbPid;

		/// <summary>
		/// Holds the interface reply bytes. For firmware 6 or 7, ParseInterfaceInfo reads the
		/// serial, voltage and calibration bytes from fixed offsets 9 to 27 of this list, so it
		/// must hold at least 28 bytes before that parse.
		/// </summary>
		internal List<byte> responseData;

		/// <summary>
		/// Gets a new 5-byte array in ResetState. It is replaced by bytes 12 to 16 of responseData
		/// when firmware 7 is decoded.
		/// </summary>
		internal byte[] calibrationData;

		/// <summary>
		/// The reply wait applied by WriteCommand only; WriteMemoryByte and WriteShortAddressByte
		/// do not apply it. It stays at whatever SetTimeouts last chose, and ResetState does not
		/// reset it.
		/// </summary>
		private uint replyTimeout = DeviceConnection.DefaultTimeOut;

		internal DateTime PortOpened
		{
			get
			{
				return portOpened;
			}
			set
			{
				portOpened = value;
			}
		}

		internal uint LTALock
		{
			get
			{
				return ltaLock;
			}
			set
			{
				ltaLock = value;
			}
		}

		internal uint SyncI2CLock
		{
			get
			{
				return syncI2CLock;
			}
			set
			{
				syncI2CLock = value;
			}
		}

		internal DateTime StartLTALock
		{
			get
			{
				return startLtaLock;
			}
			set
			{
				startLtaLock = value;
			}
		}

		internal DateTime StartSyncI2CLock
		{
			get
			{
				return startSyncI2CLock;
			}
			set
			{
				startSyncI2CLock = value;
			}
		}

		internal LED_MODE LEDMode
		{
			get
			{
				return ledMode;
			}
			set
			{
				ledMode = value;
			}
		}

		internal AlarmCode LastCommError
		{
			get
			{
				return lastCommError;
			}
			set
			{
				lastCommError = value;
			}
		}

		public bool Disposed
		{
			get
			{
				return disposed;
			}
			set
			{
				disposed = value;
			}
		}

		internal SlotOffset MaxBaudCode
		{
			get
			{
				return maxBaudCode;
			}
			set
			{
				maxBaudCode = value;
			}
		}

		internal INTERFACE_SPEED MaxBaudRate
		{
			get
			{
				return maxBaudRate;
			}
			set
			{
				maxBaudRate = value;
			}
		}

		internal INTERFACE_SPEED RetryBaudRate
		{
			get
			{
				return retryBaudRate;
			}
			set
			{
				retryBaudRate = value;
			}
		}

		internal ParityMode ChipID
		{
			get
			{
				return chipId;
			}
			set
			{
				chipId = value;
			}
		}

		internal ushort PortIndex
		{
			get
			{
				return portIndex;
			}
			set
			{
				portIndex = value;
			}
		}

		internal int MaxDataBytes
		{
			get
			{
				return maxDataBytes;
			}
			set
			{
				maxDataBytes = value;
			}
		}

		internal bool ValidHandle
		{
			get
			{
				return validHandle;
			}
			set
			{
				validHandle = value;
			}
		}

		internal string SerialNumber
		{
			get
			{
				return serialNumber;
			}
			set
			{
				serialNumber = value;
			}
		}

		internal string USB_PID
		{
			get
			{
				return usbPid;
			}
			set
			{
				usbPid = value;
			}
		}

		/// <summary>
		/// The interface info reply kept by Connect (responseData), as saved to and loaded from
		/// files.
		/// </summary>
		internal List<byte> ConfigurationBytes
		{
			get
			{
				return responseData;
			}
		}

		/// <summary>
		/// The 5 calibration bytes of a firmware 7 interface (calibrationData).
		/// </summary>
		internal byte[] IdentityBytes
		{
			get
			{
				return calibrationData;
			}
		}

		protected SerialDeviceBase()
		{
		}

		/// <summary>
		/// Returns the link to its starting state: both speeds go to 9600, locks and timestamps are
		/// cleared, MaxDataBytes becomes 10, and the reply and calibration buffers are new. Because
		/// FirmwareVersion becomes 0, the next ParseInterfaceInfo call decodes the identity again
		/// instead of only refreshing the voltage. MaxBaudRate, RetryBaudRate, MaxBaudCode,
		/// SerialNumber and ValidHandle are not touched here.
		/// </summary>
		protected void ResetState()
		{
			ErrorCode = ERROR_CODES.SUCCESS;
			ErrorDetails = "";
			IgnoreUserExit = false;
			IsFeedback = false;
			Feedback = new FeedBack();
			FirmwareVersion = 0;
			RevisionMajor = 0;
			RevisionMinor = 0;
			PreviousSpeed = 9600;
			CurrentSpeed = 9600;
			ResetSpeed = DateTime.MinValue;
			PortOpened = DateTime.MinValue;
			LTALock = 0u;
			SyncI2CLock = 0u;
			StartLTALock = DateTime.MinValue;
			StartSyncI2CLock = DateTime.MinValue;
			LastCommError = AlarmCode.Alarm0;
			LEDMode = LED_MODE.OFF;
			Disposed = false;
			ChipID = ParityMode.ParityNone;
			PortIndex = 0;
			MaxDataBytes = 10;
			USB_PID = "";
			responseData = new List<byte>();
			calibrationData = new byte[5];
		}

		/// <summary>
		/// Sends data with the address bytes in one wrapped frame and waits for a 16-byte reply
		/// with reply code 225. The error code is taken from whatever reply came back, which may be
		/// short if the exchange failed.
		/// </summary>
		internal virtual ERROR_CODES SendCommand(uint address, List<byte> data, ushort retries = 2)
		{
			byte b = 0;
			uint c = 0u;
			LastCommError = AlarmCode.Alarm0;
			byte[] f = ByteConverter.ToBytes(address, true);
			List<byte> d = new List<byte>();
			b = Convert.ToByte(225);
			DeviceConnection e = CommandBuilder.BuildSendDataBlock3Wrapped(f, data.ToArray());
			c = 16u;
			d = ExchangeFrame(e, c, retries, b);
			e.Dispose();
			return ByteConverter.GetErrorCode(this, d);
		}

		/// <summary>
		/// Maps a device error byte to its message text. Code 0 picks one of two messages by
		/// ChipID. Codes 1 to 4, 16, 32, 33 and 35 each have their own string. Any other value,
		/// such as 34 or 255, falls through both switches to the generic message.
		/// </summary>
		internal string GetErrorText(byte errorCode)
		{
			string b = "";
			switch (errorCode)
			{
			case 0:
				if ((int)ChipID == 0)
				{
					b = ResourceStrings.GetString(1553);
				}
				else
				{
					b = ResourceStrings.GetString(1614);
				}
				break;
			case 1:
				b = ResourceStrings.GetString(1683);
				break;
			case 2:
				b = ResourceStrings.GetString(1758);
				break;
			case 3:
				b = ResourceStrings.GetString(1791);
				break;
			case 4:
				b = ResourceStrings.GetString(1840);
				break;
			case 16:
				b = ResourceStrings.GetString(1871);
				break;
			default:
				switch (errorCode)
				{
				case 32:
					b = ResourceStrings.GetString(1992);
					break;
				case 33:
					b = ResourceStrings.GetString(2107);
					break;
				case 35:
					b = ResourceStrings.GetString(2230);
					break;
				default:
					b = ResourceStrings.GetString(2333);
					break;
				}
				break;
			}
			return b;
		}

		/// <summary>
		/// Translates a speed to its SlotOffset code. The pairs agree with ParseInterfaceInfo:
		/// 56000 gives Offset53, 57600 gives Offset48 and 76800 gives Offset32. Any speed not
		/// listed, including 0, yields Origin.
		/// </summary>
		protected byte GetBaudCode(INTERFACE_SPEED speed)
		{
			byte result = 0;
			switch ((int)speed)
			{
			case 154000:
				result = Convert.ToByte(SlotOffset.Offset6);
				break;
			case 133000:
				result = Convert.ToByte(SlotOffset.Offset8);
				break;
			case 115200:
				result = Convert.ToByte(SlotOffset.Offset16);
				break;
			case 100000:
				result = Convert.ToByte(SlotOffset.Offset18);
				break;
			case 91000:
				result = Convert.ToByte(SlotOffset.Offset22);
				break;
			case 76800:
				result = Convert.ToByte(SlotOffset.Offset32);
				break;
			case 57600:
				result = Convert.ToByte(SlotOffset.Offset48);
				break;
			case 56000:
				result = Convert.ToByte(SlotOffset.Offset53);
				break;
			case 38400:
				result = Convert.ToByte(SlotOffset.Offset64);
				break;
			case 19200:
				result = Convert.ToByte(SlotOffset.Offset80);
				break;
			case 9600:
				result = Convert.ToByte(SlotOffset.Offset96);
				break;
			default:
				result = Convert.ToByte(SlotOffset.Origin);
				break;
			}
			return result;
		}

		internal override int GetLatency()
		{
			return (int)CurrentSpeed;
		}

		/// <summary>
		/// The new InterfaceInfo is assigned only to the local parameter, so the caller's object is
		/// not filled in. The method returns 0.
		/// </summary>
		internal override int Connect(InterfaceInfo interfaceInfo, ushort retries = 2)
		{
			interfaceInfo = new InterfaceInfo();
			return 0;
		}

		internal override int GetBufferCount()
		{
			return Convert.ToInt32(MaxBaudRate);
		}

		internal override int GetTimeout()
		{
			return (int)PreviousSpeed;
		}

		internal virtual string GetDeviceName()
		{
			return "";
		}

		/// <summary>
		/// SerialNumber when one is known (from a file or the interface info), else the channel's
		/// device name, which is the FTDI serial number on USB.
		/// </summary>
		internal string GetSerialNumber()
		{
			if (string.IsNullOrEmpty(SerialNumber))
			{
				return GetDeviceName();
			}
			return SerialNumber;
		}

		/// <summary>
		/// Extended timeouts let the reply to each WriteCommand take up to
		/// DeviceConnection.ExtendedTimeOut, for EEPROM writes; false goes back to the default.
		/// </summary>
		internal void SetTimeouts(bool extended)
		{
			replyTimeout = extended ? DeviceConnection.ExtendedTimeOut : DeviceConnection.DefaultTimeOut;
		}

		/// <summary>
		/// Estimates a reply wait from the byte count and speed, using 56000 when speed is 0. The
		/// formula is count times 12 over speed plus 3.5, or count times 9 over speed plus 2.3 for
		/// firmware 6. The result is raised to at least 4, gets 0.5 added when a speed was given,
		/// is capped at 15, and is rounded with halves going to even. Example: 10000 bytes at 57600
		/// gives 2.08 + 3.5 = 5.58, plus 0.5 = 6.08, so 6. Firmware 6 with 10000 bytes at 76800
		/// gives 3.47, raised to 4, plus 0.5 = 4.5, which rounds to 4.
		/// </summary>
		internal byte CalculateTimeout(uint byteCount, INTERFACE_SPEED speed)
		{
			double num = 56000.0;
			if (speed != 0)
			{
				num = (double)speed;
			}
			// The multiplication is done in ulong, so a large byte count cannot wrap before the
			// division.
			double num2 = (double)((ulong)byteCount * (ulong)Convert.ToByte(12)) / num + 3.5;
			if (FirmwareVersion == 6)
			{
				num2 = (double)((ulong)byteCount * (ulong)Convert.ToByte(9)) / num + 2.3;
			}
			if (num2 < 4.0)
			{
				num2 = 4.0;
			}
			if (speed != 0)
			{
				num2 += 0.5;
			}
			if (num2 > 15.0)
			{
				num2 = 15.0;
			}
			return Convert.ToByte(Math.Round(num2, 0));
		}

		/// <summary>
		/// Reads length bytes starting at address by one of three routes, chosen by register and
		/// FirmwareVersion: a single ReadPages call, fixed-size short frames, or larger block
		/// reads. Each route gathers payload bytes into one list and returns what it has when a
		/// frame fails. If address plus length passes the uint range, the end value wraps below
		/// address, so the chunk loops do not run and nothing is read on those routes.
		/// </summary>
		internal virtual List<byte> ReadMemory(uint address, uint length, RegisterIndex register, byte frameSize = 17, ushort retries = 2)
		{
			byte b = 0;
			uint num = address + length;
			List<byte> list = new List<byte>();
			if (frameSize == 0)
			{
				frameSize = 17;
			}
			LastCommError = AlarmCode.Alarm0;
			// On firmware other than 5, Register5 is forced to 17-byte frames and, by the
			// condition below, goes through the short-frame route.
			if (FirmwareVersion != 5 && register == RegisterIndex.Register5)
			{
				frameSize = 17;
			}
			if (FirmwareVersion != 5 && register == RegisterIndex.Register4)
			{
				// The constant is added to address to form the page read address. Length is
				// narrowed to ushort, so a length above 65535 makes Convert.ToUInt16 throw.
				list.AddRange(ReadPages(2818572288u + address, Convert.ToUInt16(length)));
			}
			else if (register == RegisterIndex.Register1 || (int)register == 0 || register == RegisterIndex.Register2 || (FirmwareVersion != 5 && register == RegisterIndex.Register5))
			{
				byte b2 = 0;
				// Payload bytes per frame are frameSize minus 5, so 17 gives 12. A frameSize from
				// 1 to 4 makes this negative, and Convert.ToByte then throws OverflowException.
				byte b3 = Convert.ToByte(frameSize - 5);
				// Example with address 0, length 30 and frameSize 17: the chunks are 12, 12 and 6
				// bytes, and each expects a reply 11 bytes longer than its payload.
				while (address < num)
				{
					if (num - address > b3)
					{
						b2 = b3;
					}
					else
					{
						b2 = Convert.ToByte(num - address);
					}
					byte[] f = ByteConverter.ToBytes(address, false);
					List<byte> list2 = new List<byte>();
					DeviceConnection cb;
					// Register1 uses the paired read (reply code 253), and register 0 and
					// Register5 use the secondary read (251). Register2 uses the short-address
					// read (187), which needs address to fit in a byte or Convert.ToByte throws.
					if (register == RegisterIndex.Register1)
					{
						b = Convert.ToByte(253);
						cb = CommandBuilder.BuildReadPaired(f, b2);
					}
					else if ((int)register == 0 || register == RegisterIndex.Register5)
					{
						b = Convert.ToByte(251);
						cb = CommandBuilder.BuildReadSecondary(f, b2);
					}
					else
					{
						b = Convert.ToByte(187);
						cb = CommandBuilder.BuildReadShortAddress(Convert.ToByte(address), b2);
					}
					list2 = ExchangeFrame(cb, Convert.ToUInt32(b2 + 11), retries, b);
					cb.Dispose();
					// A reply of the wrong length is skipped without adding data. The read stops
					// only when the error code from that reply is nonzero;
					// otherwise the address still advances past the missing chunk.
					if (list2.Count == b2 + 11)
					{
						// The payload starts at reply offset 7 and runs for b2 bytes.
						list.AddRange(list2.GetRange(7, (int)b2));
					}
					else if ((int)ByteConverter.GetErrorCode(this, list2) != 0)
					{
						return list;
					}
					address += b2;
				}
			}
			else
			{
				ushort val = 0;
				// Block route: chunks are up to 1023 bytes, or 50 when ChipID is ParityMark. For
				// Register8 on ParityMark the whole length is read at once, cast to ushort, so a
				// length above 65535 is truncated.
				ushort num2 = 1023;
				// This loop runs at most once and acts as an if, because every path through it
				// ends in break.
				while (ChipID == ParityMode.ParityMark)
				{
					num2 = 50;
					if (register != RegisterIndex.Register8)
					{
						break;
					}
					num2 = (ushort)length;
					break;
				}
				while (address < num)
				{
					if (num - address > num2)
					{
						val = num2;
					}
					else
					{
						val = Convert.ToUInt16(num - address);
					}
					uint num3 = address;
					// Registers not listed below keep PacketType.Hello; each listed register maps
					// to one packet type.
					PacketType packetType = PacketType.Hello;
					if (register == RegisterIndex.Register4)
					{
						packetType = PacketType.Ack;
					}
					if (register == RegisterIndex.Register5)
					{
						packetType = PacketType.Nak;
					}
					if (register == RegisterIndex.Register6)
					{
						packetType = PacketType.Data;
					}
					if (register == RegisterIndex.Register8)
					{
						packetType = PacketType.Status;
					}
					if (register == RegisterIndex.Register9)
					{
						packetType = PacketType.Alarm;
					}
					if (register == RegisterIndex.Register10)
					{
						packetType = PacketType.Config;
					}
					if (register == RegisterIndex.Register11)
					{
						packetType = PacketType.Error;
					}
					if (register == RegisterIndex.Register12)
					{
						packetType = PacketType.Unknown;
					}
					// Status reads on a ParityMark chip add this fixed offset to the request
					// address only. The address itself still advances by the plain chunk size.
					if (packetType == PacketType.Status && ChipID == ParityMode.ParityMark)
					{
						num3 += 2701131776u;
					}
					DeviceConnection cb2 = null;
					b = Convert.ToByte(209);
					cb2 = CommandBuilder.BuildReadBlock(num3, val, packetType);
					List<byte> list3 = new List<byte>();
					list3 = ExchangeFrame(cb2, Convert.ToUInt32(val), retries, b);
					cb2.Dispose();
					// A good reply is the payload plus 10 bytes, with the payload at offset 8. Any
					// other length sets Alarm7 and appends the raw reply after the data already
					// read, so the returned list then mixes payload and reply bytes.
					if (list3.Count == val + 10)
					{
						list.AddRange(list3.GetRange(8, (int)val));
					}
					else
					{
						LastCommError = AlarmCode.Alarm7;
						list.AddRange(list3);
						return list;
					}
					address += val;
					// ParityMark chips get a 2 ms pause between block frames.
					if (ChipID == ParityMode.ParityMark)
					{
						System.Threading.Thread.Sleep(2);
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Sends a set-signal frame for a one-byte address with a fixed two retries and expects a
		/// 14-byte reply with code 201. It returns true only when the reply's error code is 0. An
		/// address above 255 makes Convert.ToByte throw.
		/// </summary>
		internal virtual bool SendAck(uint address, byte code, bool enable)
		{
			DeviceConnection b = CommandBuilder.BuildSetSignal(Convert.ToByte(address), code, enable);
			List<byte> list = new List<byte>();
			list = ExchangeFrame(b, 14u, 2, 201);
			b.Dispose();
			if ((int)ByteConverter.GetErrorCode(this, list) != 0)
			{
				return false;
			}
			return true;
		}

		internal override void Resync()
		{
			Close();
			Open(false);
		}

		/// <summary>
		/// Reads the status bits from connection.response. When FirmwareVersion is 0, it also
		/// decodes the firmware identity, data limit, baud limits, product and device type. Serial
		/// number, voltage and calibration bytes come from responseData rather than
		/// connection.response, so responseData must already hold the interface reply. On later
		/// calls only the status flags are set, the baud values return to the 56000 defaults, and
		/// firmware 6 refreshes InputVoltage.
		/// </summary>
		internal virtual void ParseInterfaceInfo(InterfaceInfo interfaceInfo, DeviceConnection connection)
		{
			interfaceInfo.StatusFlags = INTERFACE_STATUS.NONE;
			if (ByteConverter.IsBitSet(connection.response[7], 0))
			{
				interfaceInfo.StatusFlags |= INTERFACE_STATUS.PRESENT;
			}
			// These defaults are set on every call. Only the firmware 6 and 7 identity branches
			// raise them, and those branches run only when FirmwareVersion was 0.
			MaxBaudCode = SlotOffset.Offset53;
			MaxBaudRate = INTERFACE_SPEED.BAUD_56000;
			RetryBaudRate = INTERFACE_SPEED.BAUD_38400;
			if (ByteConverter.IsBitSet(connection.response[7], 1))
			{
				interfaceInfo.StatusFlags |= INTERFACE_STATUS.CHANGED;
			}
			if (FirmwareVersion == 0)
			{
				// Byte 3 is the firmware version, and byte 4 holds the major and minor revision as
				// the two nibbles that SplitNibbles returns.
				byte[] array = ByteConverter.SplitNibbles(connection.response[4]);
				FirmwareVersion = connection.response[3];
				RevisionMajor = array[0];
				RevisionMinor = array[1];
				// MaxDataBytes is 40 for firmware 4 and 256 for any higher version; otherwise it
				// keeps its earlier value, which is 10 after ResetState.
				if (FirmwareVersion == 4)
				{
					MaxDataBytes = 40;
				}
				if (FirmwareVersion > 4)
				{
					MaxDataBytes = 256;
				}
				// BatchID is bytes 5 and 6 as hex text, byte 5 first.
				interfaceInfo.BatchID = ByteConverter.ToHexString(connection.response.GetRange(5, 1), true) + ByteConverter.ToHexString(connection.response.GetRange(6, 1), true);
				interfaceInfo.FirmwareVersion = FirmwareVersion + ResourceStrings.GetString(240) + RevisionMajor + ResourceStrings.GetString(240) + RevisionMinor;
				if (FirmwareVersion == 15)
				{
					interfaceInfo.ProductID = ResourceStrings.GetString(2392);
				}
				else if (FirmwareVersion == 1)
				{
					interfaceInfo.ProductID = ResourceStrings.GetString(2407);
					interfaceInfo.DeviceType = INTERFACE_TYPE.SERIALRS232;
				}
				else if (FirmwareVersion == 2)
				{
					interfaceInfo.ProductID = ResourceStrings.GetString(2426);
					interfaceInfo.DeviceType = INTERFACE_TYPE.USB;
				}
				else if (FirmwareVersion == 3)
				{
					interfaceInfo.ProductID = ResourceStrings.GetString(2441);
				}
				else if (FirmwareVersion == 4)
				{
					interfaceInfo.ProductID = ResourceStrings.GetString(2454);
					interfaceInfo.DeviceType = INTERFACE_TYPE.USBTIC;
				}
				else if (FirmwareVersion == 5)
				{
					// Firmware 5 sets the product and type only for revisions 0, 1 and 5. Revision
					// 5 also sets ChipID to ParityMark, which switches ReadMemory to 50-byte block
					// chunks with pauses. Other revisions leave ProductID and DeviceType unset.
					if (RevisionMajor == 0)
					{
						interfaceInfo.ProductID = ResourceStrings.GetString(2481);
						interfaceInfo.DeviceType = INTERFACE_TYPE.HID;
					}
					else if (RevisionMajor == 5)
					{
						interfaceInfo.ProductID = ResourceStrings.GetString(2481);
						interfaceInfo.DeviceType = INTERFACE_TYPE.HID;
						ChipID = ParityMode.ParityMark;
					}
					else if (RevisionMajor == 1)
					{
						interfaceInfo.ProductID = ResourceStrings.GetString(2481);
						interfaceInfo.DeviceType = INTERFACE_TYPE.HID;
					}
				}
				else if (FirmwareVersion == 6)
				{
					MaxBaudCode = SlotOffset.Offset32;
					MaxBaudRate = INTERFACE_SPEED.BAUD_76800;
					// DecodeSerial works on responseData bytes 18 to 27. A result of more than one
					// byte is formatted as the serial; otherwise bytes 12 to 16 are joined as
					// text. A responseData shorter than 28 bytes makes GetRange throw.
					byte[] array2 = ByteConverter.DecodeSerial(responseData.GetRange(18, 10).ToArray());
					if (array2 != null && array2.Length > 1)
					{
						interfaceInfo.SerialNumber = ByteConverter.FormatSerial(array2);
					}
					else
					{
						interfaceInfo.SerialNumber = responseData[12].ToString(ResourceStrings.GetString(2496)) + responseData[13].ToString(ResourceStrings.GetString(2496)) + responseData[14].ToString(ResourceStrings.GetString(2496)) + responseData[15].ToString(ResourceStrings.GetString(2496)) + responseData[16].ToString();
					}
					// The input voltage is bytes 9 and 10, big-endian: 0x12 and 0x34 give 0x1234,
					// which is 4660.
					interfaceInfo.InputVoltage = (ushort)((responseData[9] << 8) + responseData[10]);
					interfaceInfo.ProductID = ResourceStrings.GetString(2481);
					interfaceInfo.DeviceType = INTERFACE_TYPE.LTIHID;
				}
				else if (FirmwareVersion == 7)
				{
					MaxBaudCode = SlotOffset.Offset48;
					MaxBaudRate = INTERFACE_SPEED.BAUD_57600;
					byte[] array3 = ByteConverter.DecodeSerial(responseData.GetRange(18, 10).ToArray());
					if (array3 != null && array3.Length > 1)
					{
						interfaceInfo.SerialNumber = ByteConverter.FormatSerial(array3);
					}
					else
					{
						interfaceInfo.SerialNumber = responseData[12].ToString(ResourceStrings.GetString(2496)) + responseData[13].ToString(ResourceStrings.GetString(2496)) + responseData[14].ToString(ResourceStrings.GetString(2496)) + responseData[15].ToString(ResourceStrings.GetString(2496)) + responseData[16].ToString();
					}
					// Firmware 7 keeps the same five bytes used for the fallback serial as its
					// identity bytes.
					calibrationData = responseData.GetRange(12, 5).ToArray();
					interfaceInfo.InputVoltage = (ushort)((responseData[9] << 8) + responseData[10]);
					interfaceInfo.ProductID = ResourceStrings.GetString(2481);
					interfaceInfo.DeviceType = INTERFACE_TYPE.LTIHID;
				}
				else if (FirmwareVersion == 15)
				{
					interfaceInfo.ProductID = ResourceStrings.GetString(2499);
				}
				else if (FirmwareVersion == 13)
				{
					interfaceInfo.ProductID = ResourceStrings.GetString(2524);
				}
				else
				{
					interfaceInfo.ProductID = ResourceStrings.GetString(2565);
				}
			}
			else if (FirmwareVersion == 6)
			{
				// When FirmwareVersion was already set, firmware 6 refreshes only the voltage from
				// responseData.
				interfaceInfo.InputVoltage = (ushort)((responseData[9] << 8) + responseData[10]);
			}
		}

		internal virtual void OnPortIndexChanged(ushort index)
		{
		}

		/// <summary>
		/// Sends the frame from BuildResetDevice with one retry and expects a 10-byte reply with
		/// code 219. It returns the error code read from that reply.
		/// </summary>
		internal virtual ERROR_CODES RequestStatus()
		{
			List<byte> list = new List<byte>();
			DeviceConnection c = CommandBuilder.BuildResetDevice();
			list = ExchangeFrame(c, 10u, 1, Convert.ToByte(219));
			c.Dispose();
			return ByteConverter.GetErrorCode(this, list);
		}

		internal virtual void OnStatusChanged(bool status)
		{
		}

		/// <summary>
		/// Reads length bytes starting at address in two steps. Unless skipModeChange is set, it
		/// first sends a set-mode frame carrying the computed wait b, arms the handle's poll timer
		/// and changes speed. It then sends the record read and decodes the reply. A
		/// timeoutOverride above 0 replaces the computed wait.
		/// </summary>
		internal virtual List<byte> ReadRecords(uint address, ushort length, DraveFenHandle handle, ushort retries = 2, byte timeoutOverride = 0, INTERFACE_SPEED speed = (INTERFACE_SPEED)0, bool skipModeChange = false)
		{
			LastCommError = AlarmCode.Alarm0;
			int attempts = Convert.ToInt32(retries);
			byte[] pbWriteBuff = ByteConverter.ToBytes(address, true);
			byte b = CalculateTimeout(length, speed);
			if (timeoutOverride > 0)
			{
				b = timeoutOverride;
			}
			DeviceConnection connection = CommandBuilder.BuildSetMode(b);
			if (!skipModeChange)
			{
				// Makes up to retries attempts, each with 20 ms pauses, and stops at the first
				// that leaves LastCommError at Alarm0. With retries 0 no attempt is made, and
				// LastCommError stays Alarm0.
				while (attempts != 0)
				{
					System.Threading.Thread.Sleep(20);
					Transfer(connection, retries, 10u, Convert.ToByte(171));
					attempts--;
					if ((int)LastCommError == 0)
					{
						break;
					}
					System.Threading.Thread.Sleep(20);
				}
				if (handle != null)
				{
					handle.CommErrorPending = true;
					handle.LastReadTime = DateTime.Now;
					handle.PollTimer.Enabled = false;
					// The poll interval is 1000 times b plus 1200: b = 6 gives 7200.
					handle.PollTimer.Interval = Convert.ToDouble(1000 * b + 1200);
					handle.PollTimer.Enabled = true;
				}
				if ((int)LastCommError != 0)
				{
					ReportError(connection);
					// On a mode-change failure, the set-mode frame's raw reply is returned instead
					// of decoded data.
					return connection.response;
				}
				// A speed of 0 selects MaxBaudRate with MaxBaudCode; any other speed is sent with
				// code 0. Both pass twice the wait, and the returned AlarmCode is not examined.
				if ((int)speed == 0)
				{
					AlarmCode ab = SetSpeed(MaxBaudRate, Convert.ToByte(MaxBaudCode), (byte)(b * 2));
				}
				else
				{
					AlarmCode ac = SetSpeed(speed, 0, (byte)(b * 2));
				}
			}
			connection = CommandBuilder.BuildReadRecords(pbWriteBuff, ByteConverter.ToBytes(length, false));
			// The read wait is 800 plus 100 per unit of b: b = 6 gives 1400.
			connection.TimeOutDelay = Convert.ToUInt32(800 + b * 100);
			// An expected length of 0 means reading until the line goes quiet, as described for
			// Transmit.
			Transfer(connection, retries, 0u, 0);
			if ((int)LastCommError != 0)
			{
				ReportError(connection);
			}
			// The payload is reply bytes from 9 up to but not including the last two, each passed
			// through DecodeByte. A 20-byte reply yields 9 bytes, and a reply of 11 bytes or fewer
			// yields an empty list. Decoding runs even after an error was reported.
			List<byte> list = new List<byte>(connection.response.Count);
			for (int end = connection.response.Count - 2, i = 9; i < end; i++)
			{
				list.Add(ByteConverter.DecodeByte(connection.response[i]));
			}
			connection.Dispose();
			return list;
		}

		/// <summary>
		/// Performs the same record read as the second step of ReadRecords, with no mode or speed
		/// change, one retry, and a wait computed for INTERFACE_SPEED.UNDEFINED. Its address bytes
		/// come from ToBytes with false, where ReadRecords uses true.
		/// </summary>
		internal virtual List<byte> ReadPages(uint address, ushort length)
		{
			DeviceConnection connection = CommandBuilder.BuildReadRecords(ByteConverter.ToBytes(address, false), ByteConverter.ToBytes(length, false));
			byte b = CalculateTimeout(length, INTERFACE_SPEED.UNDEFINED);
			connection.TimeOutDelay = Convert.ToUInt32(800 + b * 100);
			Transfer(connection, 1, 0u, 0);
			if ((int)LastCommError != 0)
			{
				ReportError(connection);
			}
			List<byte> list = new List<byte>(connection.response.Count);
			for (int end = connection.response.Count - 2, i = 9; i < end; i++)
			{
				list.Add(ByteConverter.DecodeByte(connection.response[i]));
			}
			connection.Dispose();
			return list;
		}

		/// <summary>
		/// Picks the frame by mode. Block sends an Ec frame (reply code 237) and mode 0 sends an Ea
		/// frame (235), both expecting a 10-byte reply. Any other mode sends a Ca frame to a
		/// one-byte short address (203) and expects 11 plus the data length, so 4 data bytes expect
		/// 15. On that short path an address above 255 throws.
		/// </summary>
		internal virtual ERROR_CODES WriteCommand(uint address, List<byte> data, ReadMode mode, ushort retries = 2)
		{
			byte b = 0;
			uint expectedLength = 0u;
			LastCommError = AlarmCode.Alarm0;
			byte[] pbWriteBuff = ByteConverter.ToBytes(address, false);
			List<byte> list = new List<byte>();
			DeviceConnection connection;
			if (mode == ReadMode.Block)
			{
				b = Convert.ToByte(237);
				connection = CommandBuilder.BuildSendFrameEc(pbWriteBuff, data.ToArray());
				expectedLength = 10u;
			}
			else if ((int)mode == 0)
			{
				b = Convert.ToByte(235);
				connection = CommandBuilder.BuildSendFrameEa(pbWriteBuff, data.ToArray());
				expectedLength = 10u;
			}
			else
			{
				b = Convert.ToByte(203);
				connection = CommandBuilder.BuildSendFrameCa(Convert.ToByte(address), data.ToArray());
				expectedLength = Convert.ToUInt32(11 + data.Count);
			}
			connection.TimeOutDelay = replyTimeout;
			list = ExchangeFrame(connection, expectedLength, retries, b);
			connection.Dispose();
			return ByteConverter.GetErrorCode(this, list);
		}

		/// <summary>
		/// Firmware 4 returns UNSUPPORTED_COMMS before any frame is sent. Otherwise this is
		/// WriteCommand's mode 0 frame for one byte, without replyTimeout.
		/// </summary>
		internal virtual ERROR_CODES WriteMemoryByte(uint address, byte value, ushort retries = 2)
		{
			byte[] array = new byte[1] { value };
			List<byte> list = new List<byte>();
			byte[] pbWriteBuff = ByteConverter.ToBytes(address, false);
			if (FirmwareVersion == 4)
			{
				return ERROR_CODES.UNSUPPORTED_COMMS;
			}
			DeviceConnection connection = CommandBuilder.BuildSendFrameEa(pbWriteBuff, array);
			list = ExchangeFrame(connection, 10u, retries, Convert.ToByte(235));
			connection.Dispose();
			return ByteConverter.GetErrorCode(this, list);
		}

		/// <summary>
		/// This is WriteCommand's short-address path for a single byte: 11 plus 1 data byte gives
		/// the 12-byte expected reply. An address above 255 makes Convert.ToByte throw.
		/// </summary>
		internal virtual ERROR_CODES WriteShortAddressByte(uint address, byte value, ushort retries = 2)
		{
			byte[] array = new byte[1] { value };
			List<byte> list = new List<byte>();
			DeviceConnection connection = CommandBuilder.BuildSendFrameCa(Convert.ToByte(address), array);
			list = ExchangeFrame(connection, 12u, retries, Convert.ToByte(203));
			connection.Dispose();
			return ByteConverter.GetErrorCode(this, list);
		}

		/// <summary>
		/// Writes one memory byte: the single-byte form of WriteCommand in ReadMode.Single.
		/// </summary>
		internal ERROR_CODES WriteByte(uint address, byte value, ushort retries = 2)
		{
			return WriteMemoryByte(address, value, retries);
		}

		/// <summary>
		/// Writes one byte to a command register by its short address.
		/// </summary>
		internal ERROR_CODES WriteCommandByte(uint address, byte value, ushort retries = 2)
		{
			return WriteShortAddressByte(address, value, retries);
		}

		/// <summary>
		/// Requests the cradle's status block (23 bytes, reply 'k'); a nonzero value is sent as the
		/// alarm byte. The reply comes back as it is, possibly partial; an exception gives an empty
		/// array and Alarm1.
		/// </summary>
		internal virtual byte[] ReadData(byte value = 0, ushort retries = 2)
		{
			DeviceConnection connection = CommandBuilder.BuildReadStatus(value);
			try
			{
				Transfer(connection, retries, 23u, Convert.ToByte('k'));
				return connection.response.ToArray();
			}
			catch
			{
				LastCommError = AlarmCode.Alarm1;
				return new byte[0];
			}
			finally
			{
				connection.Dispose();
			}
		}

		/// <summary>
		/// Sends connection and returns its reply list; the caller keeps and disposes connection.
		/// An exception sets Alarm1.
		/// </summary>
		internal virtual List<byte> ExchangeFrame(DeviceConnection connection, uint responseLength, ushort retries, byte replyCode = 0)
		{
			try
			{
				// Clearing the alarm first leaves only this exchange's outcome. The reply list is
				// returned even after an exception, so callers judge it by its length or error
				// code.
				LastCommError = AlarmCode.Alarm0;
				Transfer(connection, retries, responseLength, replyCode);
			}
			catch
			{
				LastCommError = AlarmCode.Alarm1;
			}
			return connection.response;
		}

		/// <summary>
		/// Sends item.Data as a raw frame and replaces it with the reply; item.Count gives the
		/// reply length to wait for (0 = until the line goes quiet) and is set to the length got.
		/// </summary>
		internal override void Transmit(RawItem item)
		{
			DeviceConnection connection = new DeviceConnection(item.Data);
			ExchangeFrame(connection, item.Count, 2);
			item.Data = connection.response;
			item.Count = (uint)item.Data.Count;
			connection.Dispose();
		}

		public virtual void Dispose()
		{
			DisposeCore(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only sets the Disposed flag. The disposing argument is not used and nothing is released
		/// here. Dispose calls this with true and then suppresses finalization; the finalizer calls
		/// it with false.
		/// </summary>
		protected virtual void DisposeCore(bool disposing)
		{
			if (!Disposed)
			{
				Disposed = true;
			}
		}

		~SerialDeviceBase()
		{
			DisposeCore(false);
		}
	}
}
