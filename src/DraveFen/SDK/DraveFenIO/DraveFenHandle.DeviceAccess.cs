/*
 * Turns raw type, option and sensor-map bytes from a DraveFen device into a concrete
 * CalibrationReaderBase object, and provides the memory, validation, calibration repair, export,
 * diagnostic and raw command operations that run through Device and Channel. Several of the access
 * methods first call CheckAccess, refuse a Device loaded from file, and reload product info when
 * needed before delegating. Results are stored in the shared ErrorCode field and also returned.
 * RepairCalibration reads the ErrorCode left by earlier calls, so the order of calls affects its
 * outcome. Both factory methods set firmwareParsed to true on entry and set it to false when no
 * case matches.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using Devices;

namespace DraveFen.SDK.DraveFenIO
{
	#region DraveFenHandle

	/// <summary>
	/// <para>Defines an implementation of the <see cref="DraveFenHandle"/> class.</para>
	/// <para>This is the main class for communication to/from DraveFen devices from a PC.</para>
	/// <para>Create an instance of this class to gain access to all data about the DraveFen device and the readings logged. </para>
	/// </summary>
	public partial class DraveFenHandle : BaseObject, IDisposable
	{
		#region "Converting Raw Products"

		/// <summary>
		/// Picks a device class from Type alone, using MemorySize or Options to split some types.
		/// For example, Type 3 with MemorySize 4000 gives Sric4Profile and with 4001 gives
		/// Tril8Device. An unrecognised Type returns null.
		/// </summary>
		internal CalibrationReaderBase CreateDevice(byte Type, byte Options, uint MemorySize)
		{
			// Set before the switch so that only the default branch has to clear it. The flag
			// therefore shows whether Type was recognised.
			firmwareParsed = true;
			switch (Type)
			{
				case 1:
					return new TrixDevice(MemorySize);
				case 2:
					return new TrixStandardDevice();
				case 3:
					if (MemorySize < 4001)
						return new Sric4Profile();
					else
						return new Tril8Device();
				case 5:
					if (Options > 1)
						return new TredDevice();
					else
						return new Trid307FDevice();
				case 9:
					return new Tic20Device();
				case 10:
					return new TictDevice();
				case 11:
					return new TicDevice2();
				case 6:
					// Type 6 is split by memory size: above 8128 gives Utrix16, 4065 to 8128 (for
					// example 8000) gives Usric8, and 4064 or less gives Ric4Device.
					if (MemorySize > 8128)
						return new LoggerProfileUtrix16(false);
					else if (MemorySize > 4064)
						return new LoggerProfileUsric8(false, false);
					return new Ric4Device(false);
				case 7:
					return new LoggerProfileUtrid16();
				case 8:
					return new LoggerProfileUtred3016R();
				case 4:
					return new UsricDevice(false);
				case 12:
					return new UsbLoggerConfig();
				default:
					firmwareParsed = false;
					return null;
			}
		}

		/// <summary>
		/// Finer selection that uses SensorMap, and for some types SensorType, OptionsNow and the
		/// version flag. Any Type/SensorMap pair without a match breaks out of its inner switch to
		/// the shared tail, which clears firmwareParsed and returns null.
		/// </summary>
		internal CalibrationReaderBase CreateDeviceWithOptions(byte Type, byte OptionsNow, ushort SensorMap, byte SensorType, uint MemorySize, byte ConfigurationOptions, bool SoftwareVersion2_10OrHigher)
		{
			firmwareParsed = true;

			// While ConfigurationOptions is below 5, Type 1 always yields TrixDevice and SensorMap
			// is ignored.
			if (ConfigurationOptions < 5 && Type == 1)
				return new TrixDevice(MemorySize);

			switch (Type)
			{
				case 1:
					switch (SensorMap)
					{
						case 0:
							return new TrixDevice(MemorySize);
						case 1:
							return new Trex8Device();
						case 2:
							return new Trel8Device();
					}
					break;
				case 2:
					if (SensorMap == 0)
					{
						// The lease variant is chosen only when SensorType is 1 and the
						// 2.10-or-higher flag is set. Any other SensorType gives the standard
						// device.
						if (SensorType == 1 & SoftwareVersion2_10OrHigher)
							return new TrixLeaseDevice();
						else
							return new TrixStandardDevice();
					}
					break;
				case 3:
					switch (SensorMap)
					{
						case 1:
							if (SensorType == 1 & SoftwareVersion2_10OrHigher)
								return new Tril8Profile();
							else
								return new Tril8Device();
						case 2:
							return new Sric4Profile();
						case 3:
							return new Tril8Profile();
					}
					break;
				case 5:
					switch (SensorMap)
					{
						case 0:
							return new Trid307RDevice();
						case 1:
							return new Trid307FDevice();
						case 2:
							return new Trid307FwDevice();
						case 3:
							return new Ptid307FProfile();
						case 8:
							return new Tred307RDevice();
						case 9:
							return new Tred307FDevice();
						case 10:
							return new Pted307FProfile();
						case 11:
							return new TredDevice();
						case 13:
							return new LoggerProfileTrel3016R();
					}
					break;
				case 9:
					switch (SensorMap)
					{
						case 128:
							return new Tic20Device();
						case 129:
							return new Tic20W1Device();
						case 130:
							return new Tic20W2Device();
						case 131:
							return new Tic20WrDevice();
						case 132:
							return new Tic20WpDevice();
						case 137:
							return new Tic20Device(137);
						case 138:
							return new Tic20Device(138);
						case 255:
							return new Tic20Device();
					}
					break;
				case 10:
					switch (SensorMap)
					{
						case 144:
							return new TictDevice();
						case 153:
							return new TictDevice(153);
						case 154:
							return new TictDevice(154);
						case 255:
							return new TictDevice();
					}
					break;
				case 11:
					switch (SensorMap)
					{
						case 149:
						case 150:
						case 151:
						case 255:
							return new TicDevice2();
					}
					break;
				case 6:
					// The mask 8191 keeps the low 13 bits for matching, and bit 8192 is passed to
					// constructors as a separate flag. For example, SensorMap 12288 (8192 + 4096)
					// masks to 4096 and gives LoggerProfileUsric8(false, true).
					switch (SensorMap & 8191)
					{
						case 4096:
							return new LoggerProfileUsric8(false, (SensorMap & 8192) > 0);
						case 4113:
							return new LoggerProfileUtrix16(false);
						case 4098:
							return new Ric4Device((SensorMap & 8192) > 0);
						case 4369:
							return new LoggerProfileUtrix16(true);
						case 4352:
							return new LoggerProfileUsric8(true, (SensorMap & 8192) > 0);
						case 4097:
							return new Ric16MDevice((SensorMap & 8192) > 0);
					}
					break;
				case 7:
					switch (SensorMap & 8191)
					{
						// Map 4129 matches only when OptionsNow is below 2, and map 4225 only when
						// it is exactly 2. Any other combination breaks out and returns null.
						case 4129:
							if (OptionsNow < 2)
								return new LoggerProfileUtrid16();
							break;
						case 4225:
							if (OptionsNow == 2)
								return new LeaseControlProfile();
							break;
					}
					break;
				case 8:
					switch (SensorMap & 8191)
					{
						case 4209:
							return new LoggerProfileUtred30Wifi();
						case 4465:
							return new LoggerProfileUtred3016R();
					}
					break;
				case 4:
					if ((SensorMap & 8191) == 4146)
						return new UsricDevice((SensorMap & 8192) > 0);
					break;
				case 12:
					switch (SensorMap & 8191)
					{
						case 4177:
							return new UsbLoggerConfig();
						case 4193:
							return new UhadoDevice();
					}
					break;
			}
			firmwareParsed = false;
			return null;
		}

		/// <summary>
		/// Writes aRaw to the connected device. Any exception is reported as COMMS_ERROR instead of
		/// being thrown.
		/// </summary>
		internal ERROR_CODES DownloadProduct(RawProduct aRaw, bool asyncEvent)
		{
			ErrorCode = CheckAccess(false);
			if (ErrorCode != ERROR_CODES.SUCCESS)
				return ErrorCode;

			if (Device != null && Device.FromFile)
			{
				ErrorCode = ERROR_CODES.DEVICE_NOT_FOUND;
				return ErrorCode;
			}

			try
			{
				ProductInfo TempProductInfo = new ProductInfo();
				// Product info is reloaded first, and the write runs only if that reload succeeds.
				ErrorCode = LoadProductInfo(ref TempProductInfo, false, false);
				if (ErrorCode == ERROR_CODES.SUCCESS)
					ErrorCode = Device.WriteMemory(FirmwareInfo, aRaw, this, asyncEvent);
			}
			catch
			{
				ErrorCode = ERROR_CODES.COMMS_ERROR;
			}
			return ErrorCode;
		}
		#endregion

		#region "Data Read/Write"
		/// <summary>
		/// Makes sure a live Device is loaded with its full memory image, waits for the lock, then
		/// passes aMem to Device.WriteMemory. The final flag is true only when Address is 48883. An
		/// exception here returns FAILURE.
		/// </summary>
		internal ERROR_CODES ReadMemory(ushort Address, ref SDKMemory aMem)
		{
			ErrorCode = CheckAccess(false);
			if (ErrorCode != ERROR_CODES.SUCCESS)
				return ErrorCode;

			if (Device != null && Device.FromFile)
			{
				ErrorCode = ERROR_CODES.DEVICE_NOT_FOUND;
				return ErrorCode;
			}
			ProductInfo TempProductInfo = new ProductInfo();
			// With no Device yet, product info must be loaded before any Device member is used
			// below.
			if (Device == null)
			{
				ErrorCode = LoadProductInfo(ref TempProductInfo, false, false);
				if (ErrorCode != ERROR_CODES.SUCCESS)
					return ErrorCode;
			}
			// Also reloads when the product type is still NO_DEVICE.
			if (Product.DeviceType == DEVICE_TYPE.NO_DEVICE)
			{
				ErrorCode = LoadProductInfo(ref TempProductInfo, false, false);
				if (ErrorCode != ERROR_CODES.SUCCESS)
					return ErrorCode;
			}

			// Firmware versions 9, 10 and 11 are refused with NO_SDK_MEMORY_ALLOCATED.
			if (Device.FirmwareVersion > 8 &&
				 (Device.FirmwareVersion < 12))
			{
				ErrorCode = ERROR_CODES.NO_SDK_MEMORY_ALLOCATED;
				return ErrorCode;
			}

			// Check to see that we have the correct amount of memory
			if (Device.RawData.Count != Device.MemorySize)
			{
				// A RawData length that differs from MemorySize triggers a full Initialize, so the
				// memory image is re-read before use.
				ErrorCode = Initialize(ref TempProductInfo, false, false, CurrentScale, true, true);
				if (ErrorCode != ERROR_CODES.SUCCESS)
					return ErrorCode;
			}

			// Loop until device is not locked
			for (int i = 0; i < 100; i++)
			{
				// Runs exactly 100 iterations and sleeps 100 ms only while Locked is set, so the
				// wait is at most about 10 seconds. The method continues whether or not the lock
				// has cleared.
				if (Locked)
					System.Threading.Thread.Sleep(100);
			}
			try
			{
				if (Address == 48883)
				{
					ErrorCode = Device.WriteMemory(Channel, FirmwareInfo, ref aMem, true);
				}
				else
				{
					ErrorCode = Device.WriteMemory(Channel, FirmwareInfo, ref aMem, false);
				}
			}
			catch
			{
				return ERROR_CODES.FAILURE;
			}

			return ErrorCode;
		}

		/// <summary>
		/// Checks access, refuses a Device loaded from file, and returns the result of
		/// Device.StopLogging.
		/// </summary>
		internal ERROR_CODES ValidateProduct()
		{
			ErrorCode = CheckAccess(false);
			if (ErrorCode != ERROR_CODES.SUCCESS)
				return ErrorCode;

			if (Device == null)
			{
				if (ErrorCode != ERROR_CODES.SUCCESS)
				{
					if (ErrorCode != ERROR_CODES.MEMORY_CHECKSUM_ERROR)
					{
						return ErrorCode;
					}
				}
			}
			else if (Device.FromFile)
			{
				ErrorCode = ERROR_CODES.DEVICE_NOT_FOUND;
				return ErrorCode;
			}
			if (Product.DeviceType == DEVICE_TYPE.NO_DEVICE)
			{
				if (ErrorCode != ERROR_CODES.SUCCESS)
				{
					if (ErrorCode != ERROR_CODES.MEMORY_CHECKSUM_ERROR)
					{
						return ErrorCode;
					}
				}
			}

			return Device.StopLogging(Channel, FirmwareInfo, false);
		}

		/// <summary>
		/// Reads records once. The requested speed is passed only when it differs from
		/// Channel.MaxBaudRate; otherwise the default speed is used. Returns null on any exception.
		/// </summary>
		internal byte[] ReadRawBytes(uint delay, ushort waitFor, INTERFACE_SPEED speed)
		{
			try
			{
				INTERFACE_SPEED baudRate = default(INTERFACE_SPEED);
				if (speed != Channel.MaxBaudRate)
					baudRate = speed;

				return Channel.ReadRecords(delay, waitFor, this, 1, 0, baudRate, false).ToArray();
			}
			catch { return null; }
		}

		/// <summary>
		/// Reads device memory in 768-byte steps and runs address / 768 iterations. For example,
		/// address 2000 gives two reads requesting 768 and then 1536 bytes, while an address below
		/// 768 returns only the header. The returned text holds one count-and-time line per step.
		/// The other timings go to the debug log.
		/// </summary>
		internal string GetDiagnosticReport(int address)
		{
			DateTime start = DateTime.Now;

			StringBuilder output = new StringBuilder();

			List<byte> readData = new List<byte>();

			output.Append(ResourceStrings.GetString(6942));

			for (int i = 0; i < address / 768; i++)
			{
				start = DateTime.Now;

				readData = Channel.ReadRecords(0, (ushort)((i + 1) * 768),
					this, 2, 0, default(INTERFACE_SPEED), false);

				string output1 = ResourceStrings.GetString(6993) +
												 Convert.ToString(DateTime.Now.Subtract(start).TotalMilliseconds.ToString(ResourceStrings.GetString(6013))) +
												 ResourceStrings.GetString(7016) + readData.Count +
												 ResourceStrings.GetString(7051) +
												 this.PollTimer.Interval;

				output.Append(ByteConverter.GetLogPrefix() + ResourceStrings.GetString(7088) + readData.Count +
											ResourceStrings.GetString(7113) +
											Convert.ToString(DateTime.Now.Subtract(start).TotalMilliseconds.ToString(ResourceStrings.GetString(6013))) +
											ResourceStrings.GetString(6016));
				ByteConverter.WriteDebugLog(output1);

				// The two branches differ only in the extra log line for short reads of 9 bytes or
				// fewer. Both wait for the lock, pause 50 ms, read the debug data, log its length
				// and pause again.
				if (readData.Count > 9)
				{
					while (Locked)
						Thread.Sleep(5);

					string output2 = ResourceStrings.GetString(7142) +
													 Convert.ToString(DateTime.Now.Subtract(start).TotalMilliseconds.ToString(ResourceStrings.GetString(6013))) +
													 ResourceStrings.GetString(6016);

					ByteConverter.WriteDebugLog(output2);

					Thread.Sleep(50);

					byte[] debugData = Channel.ReadData(0, 2);

					if (debugData.Length > 0)
					{
						string output3 = ResourceStrings.GetString(7177) +
														 debugData.Length.ToString() + ResourceStrings.GetString(3474) +
														 Convert.ToString(DateTime.Now.Subtract(start).TotalMilliseconds.ToString(ResourceStrings.GetString(6013))) +
														 ResourceStrings.GetString(6016);
						ByteConverter.WriteDebugLog(output3);

					}
					else
					{
						ByteConverter.WriteDebugLog(ResourceStrings.GetString(7212));
					}
					Thread.Sleep(50);

				}
				else
				{
					string output5 = ResourceStrings.GetString(7235) + Convert.ToString(DateTime.Now.Subtract(start).TotalMilliseconds.ToString(ResourceStrings.GetString(6013))) +
															 ResourceStrings.GetString(6016);
					ByteConverter.WriteDebugLog(output5);

					while (Locked)
						Thread.Sleep(5);

					string output6 = ResourceStrings.GetString(7142) +
													 Convert.ToString(DateTime.Now.Subtract(start).TotalMilliseconds.ToString(ResourceStrings.GetString(6013))) +
													 ResourceStrings.GetString(6016);
					ByteConverter.WriteDebugLog(output6);

					Thread.Sleep(50);

					byte[] debugData = Channel.ReadData(0, 2);

					if (debugData.Length > 0)
					{
						string output7 = ResourceStrings.GetString(7177) +
														 debugData.Length.ToString() + ResourceStrings.GetString(3474) +
														 Convert.ToString(DateTime.Now.Subtract(start).TotalMilliseconds.ToString(ResourceStrings.GetString(6013))) +
														 ResourceStrings.GetString(6016);
						ByteConverter.WriteDebugLog(output7);
					}
					else
					{
						ByteConverter.WriteDebugLog(ResourceStrings.GetString(7212));
					}
					Thread.Sleep(50);
				}
			}
			return output.ToString();
		}

		/// <summary>
		/// Fills filePath with the device file bytes produced by DeviceFileFormat. It fails with
		/// PRODUCT_NOT_DOWNLOADED when there is no product, or when readings are expected but none
		/// are loaded. Any exception becomes ACCESS_FILE.
		/// </summary>
		internal ERROR_CODES ExportProductData(ref List<byte> filePath)
		{
			try
			{
				if (Product.DeviceType == DEVICE_TYPE.NO_DEVICE)
				{
					ErrorDetails = ResourceStrings.GetString(6134);
					return ERROR_CODES.PRODUCT_NOT_DOWNLOADED;
				}
				if (Product.NumOfReadings > 0 && Product.Readings.Count == 0)
				{
					ErrorDetails = ResourceStrings.GetString(6251);
					return ERROR_CODES.PRODUCT_NOT_DOWNLOADED;
				}
				DeviceFileFormat data = new DeviceFileFormat();
				ErrorCode = data.GetFileBytes(this, ref filePath, null);
				return ErrorCode;
			}
			catch { ErrorDetails = ResourceStrings.GetString(7268); return ERROR_CODES.ACCESS_FILE; }
		}

		/// <summary>
		/// Starts from whatever ErrorCode the previous call left. A repair is attempted only for
		/// SUCCESS, MEMORY_CHECKSUM_ERROR or NO_READINGS, and only when Device allows
		/// FixCalibration.
		/// </summary>
		internal ERROR_CODES RepairCalibration()
		{
			// Fewer than 192 raw bytes forces PRODUCT_NOT_DOWNLOADED, which skips the repair
			// entirely.
			if (Device.RawData.Count < 192)
				ErrorCode = ERROR_CODES.PRODUCT_NOT_DOWNLOADED;

			if (ErrorCode == ERROR_CODES.SUCCESS || ErrorCode == ERROR_CODES.MEMORY_CHECKSUM_ERROR || ErrorCode == ERROR_CODES.NO_READINGS)
			{
				if (Device.FixCalibration)
				{
					Device.ChangeAddresses();

					if (Device.TryFixCalibration(this, FirmwareInfo))
					{
						ErrorCode = ERROR_CODES.SUCCESS;
					}
					else if (ErrorCode == ERROR_CODES.SUCCESS)
					{
						ErrorCode = ERROR_CODES.CALIBRATION;
					}
				}
				else
				{
					ErrorCode = ERROR_CODES.CONFIG_BLOCKED;
				}
			}

			return ErrorCode;
		}

		/// <summary>
		/// Patches bytes into PendingData starting at address, then sends the changed blocks. For
		/// example, address 100 with 4 bytes needs at least 104 pending entries and sets indices
		/// 100 to 103.
		/// </summary>
		internal ERROR_CODES WriteMemory(uint address, List<byte> memory)
		{
			try
			{
				if (Device == null || Device.RawData == null)
					return ERROR_CODES.PRODUCT_NOT_DOWNLOADED;

				ushort fwv = Device.FirmwareVersion;

				// Check to see if we need to read more memory first
				if (fwv < 6)
				{

					if ((address + memory.Count) > Device.RawData.Count)
					{
						// need to read more memory
						Device.RawData = Channel.ReadRecords(0, Convert.ToUInt16(address + memory.Count), this, 2, 0, default(INTERFACE_SPEED), false);
					}
					System.Threading.Thread.Sleep(4000);
				}

				// ChangeAddresses runs before the bounds check, so PendingData is checked in its
				// updated state.
				Device.ChangeAddresses();
				if (Device.PendingData.Count < address + memory.Count)
				{
					return ERROR_CODES.PRODUCT_NOT_DOWNLOADED;
				}

				for (int i = 0; i < memory.Count; i++)
				{
					int q = Convert.ToInt32(address + i);

					int index = q;
					Device.PendingData[index] = memory[i];
				}

				return ErrorCode = Device.WriteChangedBlocks(Channel, FirmwareInfo);
			}
			catch
			{
				// Any exception discards all pending edits, including ones applied before the
				// failure.
				Device.PendingData.Clear();
				return ERROR_CODES.FAILURE;
			}
		}

		/// <summary>
		/// Sends a raw command with type cast to ReadMode. The channel's result is stored in
		/// ErrorCode and also returned.
		/// </summary>
		internal ERROR_CODES SendCommand(uint command, List<byte> data, byte type)
		{
			return ErrorCode = Channel.WriteCommand(command, data, (ReadMode)type, 2);
		}
		#endregion

	}

	#endregion
}
