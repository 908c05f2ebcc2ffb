/*
 * Turns a connected device's memory into reading timestamps, raw record bytes and checked
 * calibration. ReadDeviceData picks a read path by FirmwareVersion, refreshes DataBuffer through
 * BuildOutputBuffer, and fills RawData and ExtendedRawData, recording failures in ErrorCode and
 * ErrorDetails. ApplyProductInfo reads its counters out of RawData, so it depends on that list
 * already being filled, and it writes the derived times back into the caller's ProductInfo.
 * ValidateCalibration builds converters and the first calibration set. ReadRepeat is shared state:
 * a short read sets it, and the next read then waits longer and reads in chunks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
	internal abstract partial class CalibrationReaderBase : DeviceBase
	{
		#region Methods (30-Based)
		internal virtual void ApplyProductInfo(FirmwareProfile profile, ref ProductInfo productInfo)
		{
			// The interval is divided by 1000 here and wherever it multiplies a reading count
			// below, so every time step is in whole seconds.
			TimeSpan logInterval = ConvertToTimeSpan(productInfo.LogInterval/1000);
			SleepStart = CanConfigure(profile);
			AdjustClockOffset(productInfo);
			if (productInfo.NumOfReadings > 0)
			{
				DateTime startReading;
				// The last reading is ProductTimeStart plus a seconds counter taken from RawData.
				// It is then moved back one interval and shifted by timeOffsetSeconds.
				DateTime lastReading = ProductTimeStart + TimeSpan.FromSeconds(ByteConverter.ToUInt32(GetByteRange(profile.LastReadingRange[0],
					profile.LastReadingRange[1],
					RawData)));
				lastReading -= logInterval;
				lastReading += new TimeSpan(0, 0, timeOffsetSeconds);
				if (productInfo.NumStartedReadings > 0)
				{
					startReading = ProductTimeStart + TimeSpan.FromSeconds(ByteConverter.ToUInt32(GetByteRange(profile.StartReadingRange[0],
						profile.StartReadingRange[1], RawData)));
					if (!LTStatus.HasFlag(StatusFlags.Locked))
					{
						// When the two counters disagree by more than 2500 days either way, the
						// last reading is rebuilt from the start reading instead. This happens
						// only if the start is less than 20 hours ahead of now and later than
						// ProductTimeStart, and only while the device is not Locked. Example: 10
						// started readings every 60000 gives start + 9 × 60 s = start + 540 s.
						if (startReading > (lastReading + TimeSpan.FromDays(2500)) || startReading < (lastReading - TimeSpan.FromDays(2500)))
						{
							if (startReading < DateTime.UtcNow + TimeSpan.FromHours(20))
							{
								if (startReading > ProductTimeStart)
								{
									lastReading = startReading + TimeSpan.FromSeconds(Convert.ToInt32(
										(productInfo.NumStartedReadings - 1)*
										(productInfo.LogInterval/1000)));
								}
							}
						}
					}
				}

				productInfo.LastReading = lastReading;
				// Counts back from the last reading. Example: 5 readings with an interval of 60000
				// puts the first reading 4 × 60 s = 240 s earlier. With a single reading, first
				// and last are the same time.
				if (productInfo.NumOfReadings > 1)
				{
					startReading = lastReading - TimeSpan.FromSeconds(Convert.ToInt32(
						(productInfo.NumOfReadings - 1)*(productInfo.LogInterval/1000)));
				}
				else
				{
					startReading = lastReading;
				}

				productInfo.FirstReading = startReading;
				if (productInfo.NumStartedReadings > 0)
				{
					productInfo.RecordStart = lastReading -
					                          TimeSpan.FromSeconds(Convert.ToInt32(
					                          	(productInfo.NumStartedReadings - 1)*
					                          	(productInfo.LogInterval/1000)));
				}
			}

			OnConnected(profile);
			if (syncClock)
			{
				if (!SleepStart)
				{
					if (FromFile)
					{
						DateTime networkTime = DisplayTime;
						// Moves networkTime by a whole day when it is more than 12 hours from
						// LoggerDate, so the offset keeps only the time-of-day difference.
						// Example: logger 23:50 and display 00:10 on the same date give a 23 h 40
						// m gap. The display time is pushed a day ahead, so the offset becomes
						// −1200 s.
						TimeSpan halfDay = new TimeSpan(0, 12, 0, 0), oneDay = new TimeSpan(0, 24, 0, 0);
						if (LoggerDate > networkTime)
						{
							if ((LoggerDate - networkTime) > halfDay)
							{
								networkTime += oneDay;
							}
						}
						else if (networkTime > LoggerDate)
						{
							if ((networkTime - LoggerDate) > halfDay)
							{
								networkTime -= oneDay;
							}
						}

						productInfo.DisplayClockOffset = Convert.ToInt32((LoggerDate - networkTime).TotalSeconds);
						if (SleepStart)
						{
							productInfo.TimeZone = productInfo.DownloadedTimeZone;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads device memory with a strategy chosen by firmware version. It returns COMMS_ERROR
		/// on a failed or short transfer, and an early error from a status exchange is passed back
		/// unchanged.
		/// </summary>
		internal ERROR_CODES ReadDeviceData(FirmwareProfile profile, ref ProductInfo productInfo, SerialDeviceBase device,
			DraveFenHandle handle)
		{
			uint readLength;
			ERROR_CODES result = ERROR_CODES.SUCCESS;
			// Versions 6–8 and 12 or later read a fixed 1296 bytes. Their register refresh is
			// retried once after 500 ms. A second failure puts the alarm name and resource string
			// 473 in front of ErrorDetails.
			if ((FirmwareVersion >= 6) && (FirmwareVersion <= 8) || FirmwareVersion >= 12)
			{
				readLength = 1296;
				BuildOutputBuffer(device, profile, false);
				RegRetrievalTime = DateTime.Now;
				AlarmCode commError = device.LastCommError;
				if (commError != AlarmCode.NONE)
				{
					Thread.Sleep(500);
					BuildOutputBuffer(device, profile, false);
					RegRetrievalTime = DateTime.Now;
					commError = device.LastCommError;
					if (commError != AlarmCode.NONE)
					{
						handle.CommErrorPending = false;
						string str = commError.ToString() +
						             ResourceStrings.GetString(473) +
						             ErrorDetails;
						ErrorDetails = str;
						return
							ERROR_CODES.COMMS_ERROR;
					}
				}
			}
			else
			{
				// All other versions (below 6, and 9–11) choose a length: 1392 when padding
				// records, RecordMemorySize for 9–11, otherwise MemorySize. Their register refresh
				// gets no retry.
				if (padRecords)
				{
					readLength = 1392;
				}
				else
				{
					if ((FirmwareVersion > 8) && (FirmwareVersion < 0xC))
					{
						readLength = profile.RecordMemorySize[0];
					}
					else
					{
						readLength = MemorySize;
					}
				}

				BuildOutputBuffer(device, profile, true);
				RegRetrievalTime = DateTime.Now;
				AlarmCode commError = device.LastCommError;
				if (commError != AlarmCode.NONE)
				{
					handle.CommErrorPending = false;
					string str = commError.ToString() +
					             ResourceStrings.GetString(473) +
					             ErrorDetails;
					ErrorDetails = str;
					return ERROR_CODES.COMMS_ERROR;
				}
				// The control byte is taken from the freshly refreshed DataBuffer at the offset
				// the profile gives for the control register.
				ControlFlags = (FrameFlags)
				               DataBuffer[
				               	Convert.ToInt32(profile.ControlRegister[0])];
				// On version 5 without the Broadcast flag, a 4 is written to the status register
				// when the Read and Create flags differ. The method then pauses 500 ms whether or
				// not that write happened.
				if (FirmwareVersion == 5)
				{
					if (!ControlFlags.HasFlag(FrameFlags.Broadcast))
					{
						if (UStatus.HasFlag(AccessFlags.Read) !=
						    UStatus.HasFlag(AccessFlags.Create))
						{
							result = WriteByteAt(device, 4,
								profile.StatusRegister[0]);
							if (result != ERROR_CODES.SUCCESS)
							{
								return result;
							}
							result = ParseStatusReply(device);
							if (result != ERROR_CODES.SUCCESS)
							{
								return result;
							}
						}
						Thread.Sleep(500);
					}
				}
				if (FirmwareVersion == 2)
				{
					if (UStatus != AccessFlags.None)
					{
						device.SendAck(profile.ControlRegister[0],
							4, true);
						result = ParseStatusReply(device);
						if (result != ERROR_CODES.SUCCESS)
						{
							return result;
						}
						Thread.Sleep(500);
					}
				}
			}
			// Versions 6–8 append register 5 to RawData and register 8 to ExtendedRawData rather
			// than replacing what is already there.
			if (FirmwareVersion >= 6)
			{
				if (FirmwareVersion <= 8)
				{
					RawData.AddRange(
						device.ReadMemory(0, unchecked((ushort) readLength), RegisterIndex.Register5, 0x11, 2));
					ExtendedRawData.AddRange(
						device.ReadMemory(0, unchecked((ushort) readLength), RegisterIndex.Register8, 0x11, 2));
				}
				else
				{
					// If none of Ready, Busy or Error is set and the last record is only 1 to
					// (limit − 1) seconds old, the method sleeps that age plus one second and
					// refreshes. The limit is 7 s, or 11 s above 16384 bytes of memory, or 16 s on
					// a repeat read. Example: an age of 3 s sleeps 4000 ms.
					if (!LTStatus.HasFlag(StatusFlags.Ready) &&
					    !LTStatus.HasFlag(StatusFlags.Busy) &&
					    !LTStatus.HasFlag(StatusFlags.Error))
					{
						short maxWaitSeconds = 7;
						if (MemorySize > 0x4000)
						{
							maxWaitSeconds = 11;
						}
						if (ReadRepeat)
						{
							maxWaitSeconds = 0x10;
						}
						byte[] currentTimeBytes =
							DataBuffer.GetRange(
								Convert.ToInt32(profile.CurrentTimeRange[0]),
								Convert.ToInt32(profile.CurrentTimeRange[1])).ToArray();
						ulong currentTime = ByteConverter.ToUInt32(currentTimeBytes);
						// The record time is read one byte later and one byte shorter than
						// LastRecordTimeRange describes.
						int secondsSinceRecord =
							Convert.ToInt32((long) (currentTime -
							                        unchecked(
							                        	(uint)
							                        	ByteConverter.ToUInt32(
							                        		DataBuffer.GetRange(
							                        			Convert.ToInt32(profile.LastRecordTimeRange[0] + 1),
							                        			Convert.ToInt32(profile.LastRecordTimeRange[1] - 1)).ToArray()))));
						int waitTime = secondsSinceRecord;
						if ((waitTime < maxWaitSeconds) && (waitTime > 0))
						{
							waitTime = (waitTime + 1)*0x3e8;
							Thread.Sleep(waitTime);
							bool refreshed = BuildOutputBuffer(device, profile, false);
							RegRetrievalTime = DateTime.Now;
						}
					}
					if ((FirmwareVersion > 8) && (FirmwareVersion < 12))
					{
						RawData = EncodeRequest(device,
							Convert.ToInt32(readLength), profile);
						handle.CommErrorPending = false;
					}
					else
					{
						// A repeat read fetches 40000-byte chunks at addresses i × 40000 and waits
						// for the handle to unlock between chunks. Example: 90000 bytes takes 3
						// passes, reading 40000, 40000 and then 10000.
						if (ReadRepeat)
						{
							RawData.Clear();
							uint remaining = readLength;
							for (ushort i = 0; i < (((readLength/0x9c40) + 1)); i++)
							{
								if (i != 0)
								{
									int k = 0;
									while (handle.Locked)
									{
										Thread.Sleep(100);
										k++;
										if (k > 100)
										{
											handle.CommErrorPending = false;
										}
									}
								}
								uint address = i*40000u;
								if (remaining > 0x9c40)
								{
									RawData.AddRange(
										device.ReadRecords(address, 0x9c40, handle, 2, 0,
											INTERFACE_SPEED.BAUD_19200, false));
									remaining -= 40000;
								}
								else
								{
									RawData.AddRange(
										device.ReadRecords(address, unchecked((ushort) remaining), handle, 2, 0, INTERFACE_SPEED.BAUD_19200, false));
								}
							}
						}
						else
						{
							RawData = device.ReadRecords(0,
								unchecked((ushort) readLength), handle, 2, 0, INTERFACE_SPEED.BAUD_19200, false);
						}
					}
					dataReady = true;
					// A short read always fails. The first time it sets ReadRepeat so the next
					// call uses chunked reads and a longer wait; on an already repeated read it
					// clears CommErrorPending instead.
					if (RawData.Count < readLength)
					{
						if (ReadRepeat)
						{
							handle.CommErrorPending = false;
						}
						else
						{
							ReadRepeat = true;
						}
						return ERROR_CODES.COMMS_ERROR;
					}
				}
			}
			else if (FirmwareVersion == 5)
			{
				RawData.Clear();
				RawData.AddRange(
					device.ReadMemory(0, readLength, RegisterIndex.Register5, 0x11, 2));
				if (device.LastCommError != AlarmCode.NONE)
				{
					handle.CommErrorPending = false;
					string str = device.LastCommError + ResourceStrings.GetString(473) +
					             ErrorDetails;
					ErrorDetails = str;
					return ERROR_CODES.COMMS_ERROR;
				}
				// With padding, RawData is zero-filled to 2048 bytes and 1392 more bytes are
				// appended from ExtendedDataAddress. The total must reach 3440, which is 2048 +
				// 1392.
				if (padRecords)
				{
					while (RawData.Count < 0x800)
					{
						RawData.Add(0);
					}
					readLength = 0x570;
					RawData.AddRange(
						device.ReadMemory(profile.ExtendedDataAddress[0], readLength, RegisterIndex.Register5, 0x11, 2));
					if (RawData.Count < 0xD70L)
					{
						ErrorCode = ERROR_CODES.COMMS_ERROR;
						return ErrorCode;
					}
				}
				readLength = MemorySize;
				ExtendedRawData.Clear();
				ExtendedRawData.AddRange(
					device.ReadMemory(0, readLength, RegisterIndex.Register4, 0x11, 2));
			}
			else
			{
				// If the decoded start time lies ahead but within 26 s (24 + 2), the method sleeps
				// until 2 s after the start, then reads the channel, reconnects and refreshes the
				// registers before reading the records.
				DateTime decodedStart =
					ByteConverter.ToDateTime(
						DataBuffer.GetRange(
							unchecked((int) profile.StartTimeRange[0]),
							unchecked((int) profile.StartTimeRange[1])));
				DateTime startTime = decodedStart;
				if (startTime != DateTime.MinValue)
				{
					DateTime pendingStart = startTime;
					if (pendingStart > DateTime.UtcNow)
					{
						byte margin = 2;
						DateTime now = DateTime.UtcNow;
						TimeSpan span = TimeSpan.FromSeconds(0x18 + margin);
						DateTime limit = now + span;
						if (limit > startTime)
						{
							TimeSpan delay = startTime - DateTime.UtcNow;
							Thread.Sleep((int) (((delay.TotalSeconds + 2.0)*1000.0)));
							byte[] reply = handle.Channel.ReadData(0, 2);
							device.Connect(handle.Interface, 2);
							bool refreshed = BuildOutputBuffer(device, profile, false);
							RegRetrievalTime = DateTime.Now;
						}
					}
				}
				RawData =
					device.ReadRecords(unchecked((uint) -1610612736), 3440, handle, 2, 3, default(INTERFACE_SPEED), false);
				// Polls every 5 ms until the handle unlocks so the second read does not overlap
				// the first.
				while (handle.Locked)
				{
					Thread.Sleep(5);
				}
				handle.Channel.ReadData(0, 2);
				Thread.Sleep(10);
				ushort extendedLength = ushort.MaxValue;
				ExtendedRawData =
					device.ReadRecords(0xa80b2000, extendedLength, handle, 2, 0, default(INTERFACE_SPEED), false);
				// One zero byte is appended after the extended read.
				ExtendedRawData.Add(0);
			}
			// Every failure above returns early, so result is still SUCCESS when it reaches this
			// point.
			ErrorCode = result;
			return result;
		}

		/// <summary>
		/// Writes 1 to the control register and keeps the outcome in ErrorCode instead of returning
		/// it.
		/// </summary>
		private void SendStatusCommand(SerialDeviceBase device, FirmwareProfile profile)
		{
			ErrorCode = WriteByteAt(device, 1, profile.ControlRegister[0]);
		}


		/// <summary>
		/// The low byte is 0xff minus (A + B) mod 0xff. The high byte is 0xff minus (low + A mod
		/// 0xff). Example: A = 10, B = 20 give low 225 and high 20, so the result is 20 × 256 + 225
		/// = 5345.
		/// </summary>
		private ushort ComputeChecksum(FirmwareProfile profile)
		{
			byte num =
				(byte)
					(0xff -
					 (DataBuffer[
					  	Convert.ToInt32(profile.ChecksumRegisterA[0])] +
					  DataBuffer[Convert.ToInt32(profile.ChecksumRegisterB[0])])%0xff);
			int checksum =
				((byte)
					(0xff -
					 (num + DataBuffer[Convert.ToInt32(profile.ChecksumRegisterA[0])]%0xff)) <<
				 8) + num;
			return Convert.ToUInt16(checksum);
		}


		/// <summary>
		/// A converter failure stops at once with CALIBRATION_VERSION. Later failures only set
		/// CALIBRATION, so every remaining step still runs on calibration set 0. TryReadCalibration
		/// runs only when CanStart is false.
		/// </summary>
		internal ERROR_CODES ValidateCalibration(FirmwareProfile profile)
		{
			ERROR_CODES result = ERROR_CODES.SUCCESS;
			int index = 0;
			if (!BuildConverters(profile))
			{
				return ERROR_CODES.CALIBRATION_VERSION;
			}
			if (!LoadCalibrationTable(profile, index))
			{
				result = ERROR_CODES.CALIBRATION;
			}
			if (!CanStart(profile))
			{
				if (!TryReadCalibration(profile, index))
				{
					result = ERROR_CODES.CALIBRATION;
				}
			}
			if (!CalibrationSets[index].InitializeLimits())
			{
				result = ERROR_CODES.CALIBRATION;
			}
			ErrorCode = result;
			return result;
		}
		#endregion
	}
}
