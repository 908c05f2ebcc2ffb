/*
 * Models a two-channel temperature and humidity logger on top of CalibrationReaderBase, working on
 * a memory image held in RawData (as read) and PendingData (as it will be written), with every
 * address taken from a FirmwareProfile. When a device is read, ParseResponse sets battery and
 * format flags, calls ValidateCalibration, and then ConfigureSensor decodes alert ADC values,
 * alert thresholds, delays and limits into two ProductSensor entries, with UpdateSensor turning
 * the alert control byte into sensor flags. GetSensorReading then turns each stored record into a
 * temperature and a humidity value with attribute flags, comparing against the alert ADCs that
 * ConfigureSensor loaded. OnConfigure packs sensor flags, delays and alerts back into the image,
 * and SetChannelMode changes the stored alert format and rewrites the configuration checksum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DraveFen.SDK;

using DraveFenIO = DraveFen.SDK.DraveFenIO;
using DraveFenHandle = DraveFen.SDK.DraveFenIO.DraveFenHandle;
using AlertControlFlags = Devices.ControlFlags;

namespace Devices
{
	/// <summary>
	/// Sensor 0 is always temperature and sensor 1 humidity in this class; OnConfigure and
	/// GetSensorReading index Sensors[0] and Sensors[1] directly, so both entries must exist before
	/// they run.
	/// </summary>
	internal abstract class HaxoLoggerDevice : CalibrationReaderBase
	{
		protected HaxoLoggerDevice()
		{
		}

		/// <summary>
		/// Sealed, so subclasses cannot change these limits. The two maximums are 65534 * 1000 =
		/// 65,534,000, which fits in an int, so the constant product does not overflow.
		/// </summary>
		protected sealed override void InitializeDefaults()
		{
			MinLogInterval = 30000;
			MaxLogInterval = 65534*1000;
			MaxRecordDelay = 65534*1000;
			PasswordBytes = 6;
			UserInfoBytes = 36;
			ChannelInfoBytes = 10;
			MaxBuffer = 8132;
		}

		/// <summary>
		/// Returning false means the base class does not use bulk reads for this device.
		/// </summary>
		protected override Boolean SupportsBulkRead()
		{
			return (false);
		}

		/// <summary>
		/// There is no battery voltage reading, the battery value is derived from the reference and battery bytes.
		/// </summary>
		/// <param name="LtDev"></param>
		/// <returns></returns>
		protected override UInt16 CalculateBatteryCapacity(FirmwareProfile LtDev)
		{
			// Both inputs are single header bytes, so each lies in 0 to 255.
			double Vref = Convert.ToDouble(HeaderBytes[13]);
			double Vbat = Convert.ToDouble(HeaderBytes[14]);
			double dBat;

			// A zero battery byte would divide by zero, so that case falls through to the fixed
			// value 300.
			if (Vbat != 0.0)
			{
				// Example: Vref 150 and Vbat 195 give 260 * 150 / 195 = 200. Convert.ToUInt16
				// rounds to the nearest integer and throws OverflowException above 65535, as with
				// Vref 255 and Vbat 1, which gives 66300.
				dBat = Convert.ToDouble(260.0 * Vref / Vbat);

				return (Convert.ToUInt16(dBat));
			}

			return (Convert.ToUInt16(300));
		}

		/// <summary>
		/// Collect the temperature calibration data
		/// </summary>
		/// <param name="LtDev"></param>
		/// <returns></returns>
		internal override List<byte> BuildStartCommand(FirmwareProfile LtDev, Boolean WriteIfDifferent = false)
		{
			// Despite its name this only gathers bytes; the result is what ValidCalTemperature and
			// GetDeviceData checksum.
			List<byte> dbytes = new List<byte>();
			UInt32 tAdr1 = LtDev.TempCalStart[0];
			// The length stops one byte short of TempCalEnd[0], so the byte at the end address is
			// not included.
			UInt32 tLen1 = LtDev.TempCalEnd[0] - LtDev.TempCalStart[0];

			// With WriteIfDifferent false the bytes come from RawData (as read), otherwise from
			// PendingData (as it will be written).
			dbytes.AddRange(GetByteRange(tAdr1, tLen1,(!WriteIfDifferent ? RawData : PendingData)));

			return dbytes;
		}

		/// <summary>
		/// Collect the humidity calibration data
		/// </summary>
		/// <param name="LtDev"></param>
		/// <returns></returns>
		internal override List<byte> BuildStopCommand(FirmwareProfile LtDev, Boolean WriteIfDifferent = false)
		{
			List<byte> dbytes = new List<byte>();
			UInt32 tAdr1 = LtDev.HumCalStart[0];
			// Unlike the temperature block, this length adds HumCalEnd[1] to the span between the
			// two addresses.
			UInt32 tLen1 = LtDev.HumCalEnd[0] - LtDev.HumCalStart[0] + LtDev.HumCalEnd[1];

			dbytes.AddRange(GetByteRange(tAdr1, tLen1, (!WriteIfDifferent ? RawData : PendingData)));

			// A second block, from CalExtraStart to CalExtraEnd plus CalExtraEnd[1], is appended,
			// so the humidity checksum covers both blocks in this order.
			dbytes.AddRange(GetByteRange(LtDev.CalExtraStart[0], LtDev.CalExtraEnd[0] - LtDev.CalExtraStart[0] + LtDev.CalExtraEnd[1], (!WriteIfDifferent ? RawData : PendingData)));

			return dbytes;
		}

		/// <summary>
		/// Temperature is checked before humidity; a failed temperature check returns at once, so
		/// the humidity check is skipped.
		/// </summary>
		protected override Boolean CanStart(FirmwareProfile LtDev)
		{
			if (!ValidCalTemperature(LtDev)) return (false);
			if (!ValidCalHumidity(LtDev)) return (false);

			return (true);
		}

		/// <summary>
		/// Stored and calculated checksums of both calibration blocks
		/// </summary>
		/// <param name="LtDev"></param>
		/// <returns></returns>
		internal override List<byte> GetDeviceData(FirmwareProfile LtDev)
		{
			// Expects eight bytes: for temperature, then for humidity, the two stored checksum
			// bytes followed by the checksum recomputed from RawData.
			List<byte> dbytes = new List<byte>(8);

			dbytes.Add(RawData[Convert.ToInt32(LtDev.TempChecksum[0])]);
			dbytes.Add(RawData[Convert.ToInt32(LtDev.TempChecksum[0]) + 1]);

			byte[] csc = ByteConverter.ChecksumBytes(BuildStartCommand(LtDev, false).ToArray());
			dbytes.AddRange(csc);

			dbytes.Add(RawData[Convert.ToInt32(LtDev.HumChecksum[0])]);
			dbytes.Add(RawData[Convert.ToInt32(LtDev.HumChecksum[0]) + 1]);

			csc = ByteConverter.ChecksumBytes(BuildStopCommand(LtDev, false).ToArray());
			dbytes.AddRange(csc);

			return (dbytes);
		}

		/// <summary>
		/// Always false, so a checksum mismatch in ValidCalTemperature or ValidCalHumidity makes
		/// that check fail and CanStart return false.
		/// </summary>
		protected override Boolean TryReadCalibration(FirmwareProfile LtDev, int channel)
		{
			return (false);
		}

		/// <summary>
		/// Check the calibration temperature checksum
		/// </summary>
		/// <param name="LtDev"></param>
		/// <returns></returns>
		private Boolean ValidCalTemperature(FirmwareProfile LtDev)
		{
			// calculate the checksum of temperature calibration data for the logger
			byte[] csc = ByteConverter.ChecksumBytes(BuildStartCommand(LtDev, false).ToArray());

			// The checksum is stored as two consecutive bytes at TempChecksum[0]; both must match
			// the first two calculated bytes, in the same order.
			if ((RawData[Convert.ToInt32(LtDev.TempChecksum[0])] == csc[0]) &&
			    (RawData[Convert.ToInt32(LtDev.TempChecksum[0] + 1)] == csc[1]))
			{
				return (true);
			}

			// calibration is different
			return (TryReadCalibration(LtDev, 0));
		}

		/// <summary>
		/// Check the calibration humidity checksum
		/// </summary>
		/// <param name="LtDev"></param>
		/// <returns></returns>
		private Boolean ValidCalHumidity(FirmwareProfile LtDev)
		{
			// calculate the checksum of humidity calibration data for the logger
			byte[] csc = ByteConverter.ChecksumBytes(BuildStopCommand(LtDev, false).ToArray());

			// Same two-byte comparison as for temperature, using the address at HumChecksum[0].
			if ((RawData[Convert.ToInt32(LtDev.HumChecksum[0])] == csc[0]) &&
			    (RawData[Convert.ToInt32(LtDev.HumChecksum[0] + 1)] == csc[1]))
			{
				return (true);
			}

			// Channel 1 is humidity; this override returns false, so a mismatch fails the check.
			return (TryReadCalibration(LtDev, 1));
		}

		/// <summary>
		/// Load the calibration points of the channel
		/// </summary>
		/// <param name="LtDev"></param>
		/// <param name="channel"></param>
		/// <returns></returns>
		protected override Boolean LoadCalibrationTable(FirmwareProfile LtDev, int channel)
		{
			// Passes BugID 0; the result is always true, because ReadCorrectionItems has no
			// failure path.
			return (ReadCorrectionItems(LtDev, 0, channel));
		}

		/// <summary>
		/// Reads the point count and the points from the temperature calibration area whatever
		/// channel is given, and appends them to CalibrationSets[channel] without clearing items
		/// already there, so a repeated call adds the points again.
		/// </summary>
		protected override Boolean ReadCorrectionItems(FirmwareProfile LtDev, byte BugID, int channel)
		{
			double ltcRaw;
			double ltcCor;
			short result;
			byte[] ltworks;

			// calibration version and number of points
			ltworks = ByteConverter.SplitNibbles(RawData[Convert.ToInt32(LtDev.TempCalStart[0])]);

			CalInstallKey = RawData[Convert.ToInt32(LtDev.CalKeyAddress[0])];
			CalVersion = ltworks[0];

			// next get calibration data
			for (int i = 0; i < ltworks[1]; i++)
			{
				// Points are 3 bytes apart starting at CalPoints[0]: point 2 begins at
				// CalPoints[0] + 6.
				UInt32 tlac = Convert.ToUInt32(LtDev.CalPoints[0] + i * 3);
				// The first two bytes of a point form a signed raw value in tenths; for example a
				// decoded value of 253 becomes 25.3.
				result = ByteConverter.ToSigned(Convert.ToUInt16(ByteConverter.BytesToUInt(GetByteRange(tlac, 2, RawData))));

				// The third byte is a signed correction in tenths, converted the same way into the
				// item's correction value.
				byte toffset = RawData[Convert.ToInt32(tlac + 2)];

				ltcRaw = Convert.ToDouble(result / 10.0d);
				ltcCor = (ByteConverter.ToSigned(toffset))/10.0d;

				DraveFenIO.CorrectionItem NewItem = new DraveFenIO.CorrectionItem(ltcRaw, ltcCor);
				CalibrationSets[channel].CorrectionItems.Add(NewItem);
			}

			return (true);
		}

		/// <summary>
		/// Maps the alert control bits held in AlertControl onto flags of one sensor; OnConfigure
		/// performs the reverse mapping, so a change here needs the matching change there.
		/// </summary>
		internal override void UpdateSensor(ref DraveFenIO.ProductSensor LtDev)
		{
			if ((ErrorCode == DraveFenIO.ERROR_CODES.CALIBRATION))
			{
				// This assigns rather than ORs, so any flags the sensor already had are replaced
				// by CALIBRATION_DAMAGED before the bits below are added.
				LtDev.SensorFlags = DraveFenIO.SENSOR_FLAGS.CALIBRATION_DAMAGED;
			}

			LtDev.SensorFlags |= (DraveFenIO.SENSOR_FLAGS.ACTIVE | DraveFenIO.SENSOR_FLAGS.CAN_ALERT | DraveFenIO.SENSOR_FLAGS.CAN_CLEAR_ALERT);

			if (AlertControl.HasFlag(AlertControlFlags.Invert))
			{
				LtDev.SensorFlags |= DraveFenIO.SENSOR_FLAGS.ALERT_CLEAR;
			}

			if (!AlertControl.HasFlag(AlertControlFlags.Persistent))
			{
				LtDev.SensorFlags |= DraveFenIO.SENSOR_FLAGS.SHOW_ACTIVE;
			}

			if (LtDev.DeviceType == DraveFenIO.SENSOR_TYPE.TEMPERATURE)
			{
				// HasFlag with a combined mask is true only when both Enable and Echo are set;
				// either bit alone does not set ALERT_TRIGGER.
				if (AlertControl.HasFlag(AlertControlFlags.Enable | AlertControlFlags.Echo))
				{
					LtDev.SensorFlags |= DraveFenIO.SENSOR_FLAGS.ALERT_TRIGGER;
				}

				if (AlertControl.HasFlag(AlertControlFlags.Loopback))
				{
					LtDev.SensorFlags |= DraveFenIO.SENSOR_FLAGS.ALERT_LATCHED;
				}

				if (AlertControl.HasFlag(AlertControlFlags.Enable))
				{
					LtDev.SensorFlags |= DraveFenIO.SENSOR_FLAGS.LO_ALERT_TRIGGER;
				}

				if (AlertControl.HasFlag(AlertControlFlags.Echo))
				{
					LtDev.SensorFlags |= DraveFenIO.SENSOR_FLAGS.HI_ALERT_TRIGGER;
				}
			}
			else
			{
				// Non-temperature sensors use a separate set of bits: Hardware and Dtr together
				// give ALERT_TRIGGER, Xoff gives latching, and Hardware or Dtr alone give the low
				// or high triggers.
				if (AlertControl.HasFlag(AlertControlFlags.Hardware | AlertControlFlags.Dtr))
				{
					LtDev.SensorFlags |= DraveFenIO.SENSOR_FLAGS.ALERT_TRIGGER;
				}

				if (AlertControl.HasFlag(AlertControlFlags.Xoff))
				{
					LtDev.SensorFlags |= DraveFenIO.SENSOR_FLAGS.ALERT_LATCHED;
				}

				if (AlertControl.HasFlag(AlertControlFlags.Hardware))
				{
					LtDev.SensorFlags |= DraveFenIO.SENSOR_FLAGS.LO_ALERT_TRIGGER;
				}

				if (AlertControl.HasFlag(AlertControlFlags.Dtr))
				{
					LtDev.SensorFlags |= DraveFenIO.SENSOR_FLAGS.HI_ALERT_TRIGGER;
				}
			}

			// SHOW_ALERT needs an alert trigger and both delays non-zero, so the delay fields must
			// be set on the sensor before this method is called, as ConfigureSensor does.
			if (LtDev.SensorFlags.HasFlag(DraveFenIO.SENSOR_FLAGS.ALERT_TRIGGER) && (LtDev.ConsecutiveAlertDelay != 0) &&
				(LtDev.NonConsecutiveAlertDelay != 0))
			{
				LtDev.SensorFlags |= DraveFenIO.SENSOR_FLAGS.SHOW_ALERT;
			}
		}

		/// <summary>
		/// New for HAXO, to accomodate calibration and second channel
		/// </summary>
		/// <param name="LtDev"></param>
		/// <param name="LtLog"></param>
		internal override void ConfigureSensor(FirmwareProfile LtDev, ref DraveFenIO.ProductInfo LtLog, int channel)
		{
			// Alert thresholds are read as raw ADC words into the calibration sets;
			// GetSensorReading compares raw readings against these values.
			CalibrationSets[0].LowerAlertADC = Convert.ToUInt16(ByteConverter.BytesToUInt(GetByteRange(LtDev.AlarmLowerAdc[0], LtDev.AlarmLowerAdc[1], RawData)));
			CalibrationSets[0].UpperAlertADC = Convert.ToUInt16(ByteConverter.BytesToUInt(GetByteRange(LtDev.AlarmUpperAdc[0], LtDev.AlarmUpperAdc[1], RawData)));

			// The humidity words are read from their own addresses, using the lengths stored in
			// AlarmLowerAdc[1] and AlarmUpperAdc[1].
			CalibrationSets[1].LowerAlertADC = Convert.ToUInt16(ByteConverter.BytesToUInt(GetByteRange(LtDev.HumAlarmLowerAdc[0], LtDev.AlarmLowerAdc[1], RawData)));
			CalibrationSets[1].UpperAlertADC = Convert.ToUInt16(ByteConverter.BytesToUInt(GetByteRange(LtDev.HumAlarmUpperAdc[0], LtDev.AlarmUpperAdc[1], RawData)));

			foreach (CalibrationBase lsensor in CalibrationSets)
			{
				// A stored upper alert of 0 is replaced by the upper ADC limit, so an unset alert
				// never marks every reading as above the alert.
				if (0 == lsensor.UpperAlertADC)
				{
					lsensor.UpperAlertADC = lsensor.UpperLimitADC;
				}
			}

			DraveFenIO.ProductSensor NewSensor1 = new DraveFenIO.ProductSensor();
			DraveFenIO.ProductSensor NewSensor2 = new DraveFenIO.ProductSensor();

			// The sensor list is rebuilt from scratch: Sensors[0] is then the sensor for the given
			// channel and Sensors[1] the one for channel + 1.
			LtLog.Sensors.Clear();

			// Faulted in AlertStatus marks the first sensor as in alarm and Reserved marks the
			// second.
			if (AlertStatus.HasFlag(DeviceFlags2.Faulted))
			{
				NewSensor1.AlarmFlags = DraveFenIO.ALARM_FLAGS.IN_ALARM;
			}

			if (AlertStatus.HasFlag(DeviceFlags2.Reserved))
			{
				NewSensor2.AlarmFlags = DraveFenIO.ALARM_FLAGS.IN_ALARM;
			}

			NewSensor1.DeviceType = CalibrationSets[channel].SensorType;
			NewSensor1.Identifier = Convert.ToUInt16(channel);
			NewSensor1.NumDecimalPoints = 2;

			// Delays are single bytes, which is why both maximums are 255.
			NewSensor1.ConsecutiveAlertDelay = RawData[Convert.ToInt32(LtDev.ConsAlarmDelay[0])];
			NewSensor1.NonConsecutiveAlertDelay = RawData[Convert.ToInt32(LtDev.NonConsAlarmDelay[0])];
			NewSensor1.MaxConsecAlertDelay = 255;
			NewSensor1.MaxNonConsecAlertDelay = 255;

			NewSensor1.MeasurementUnits = DraveFenIO.SENSOR_SCALE.CELSIUS;

			NewSensor1.UpperRated = SensorMath.ConvertTemperature((int)UpperTempLimit,
																	DraveFenIO.SENSOR_SCALE.CELSIUS, NewSensor1.MeasurementUnits, NewSensor1.NumDecimalPoints);

			NewSensor1.LowerRated = SensorMath.ConvertTemperature((int)LowerTempLimit,
																	DraveFenIO.SENSOR_SCALE.CELSIUS, NewSensor1.MeasurementUnits, NewSensor1.NumDecimalPoints);

			double dlowlimit = 0.0;
			double duplimit = 0.0;

			// Only the limits of calibration set 0 are used here; the returned flag is not
			// checked.
			bool llowlimit = CalibrationSets[0].GetLimits(ref dlowlimit, ref duplimit);

			// pin the upper limit
			if (duplimit > 100.0d)
			{
				duplimit = 100.0d;
			}

			NewSensor1.UpperLimit = SensorMath.ConvertTemperature(duplimit, DraveFenIO.SENSOR_SCALE.CELSIUS,
																	NewSensor1.MeasurementUnits, 0);

			NewSensor1.LowerLimit = SensorMath.ConvertTemperature(dlowlimit, DraveFenIO.SENSOR_SCALE.CELSIUS,
																	NewSensor1.MeasurementUnits, 0);

			UpdateSensor(ref NewSensor1);

			Int16 uutemp, urtemp;

			uutemp = ByteConverter.ToSigned(Convert.ToUInt16(ByteConverter.BytesToUInt(GetByteRange(LtDev.AlarmUpper[0], LtDev.AlarmUpper[1], RawData))));
			urtemp = ByteConverter.ToSigned(Convert.ToUInt16(ByteConverter.BytesToUInt(GetByteRange(LtDev.AlarmLower[0], LtDev.AlarmLower[1], RawData))));

			// Older formats store tenths, newer ones hundredths of a degree F
			if (FormatVersion < 2)
			{
				DraveFenIO.SENSOR_SCALE FSS = DraveFenIO.SENSOR_SCALE.CELSIUS;
				if (DataFlags.HasFlag(DraveFenIO.DATA_FLAGS.PASSWORD_DOWNLOAD))
				{
					FSS = DraveFenIO.SENSOR_SCALE.FAHRENHEIT;
				}
				NewSensor1.UpperAlert = SensorMath.ConvertTemperature(uutemp / 10.0d, FSS, NewSensor1.MeasurementUnits, 3);
				NewSensor1.LowerAlert = SensorMath.ConvertTemperature(urtemp / 10.0d, FSS, NewSensor1.MeasurementUnits, 3);
			}
			else 
			{
				// From format 2 the value is in hundredths of °F; for example a stored 7700 is
				// 77.00 °F, which converts to 25 °C.
				NewSensor1.UpperAlert = SensorMath.ConvertTemperature(uutemp / 100.0d, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, NewSensor1.MeasurementUnits, 3);
				NewSensor1.LowerAlert = SensorMath.ConvertTemperature(urtemp / 100.0d, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, NewSensor1.MeasurementUnits, 3);
			}

			byte[] ltb = GetByteRange(LtDev.TempCalDate[0], LtDev.TempCalDate[1], RawData);
			NewSensor1.CalibratedOn = DecodeDate(ByteConverter.BytesToUInt(ltb));
			// The install key is read from the byte at HumCalEnd[0].
			NewSensor1.CalInstallKey = RawData[Convert.ToInt32(LtDev.HumCalEnd[0])];

			LtLog.Sensors.Add(NewSensor1);

			// The second sensor uses calibration set channel + 1, so channel must be 0 when two
			// sets exist.
			NewSensor2.DeviceType = CalibrationSets[channel + 1].SensorType;
			NewSensor2.Identifier = Convert.ToUInt16(channel + 1);
			NewSensor2.NumDecimalPoints = 1;

			NewSensor2.ConsecutiveAlertDelay = RawData[Convert.ToInt32(LtDev.HumConsAlarmDelay[0])];
			NewSensor2.NonConsecutiveAlertDelay = RawData[Convert.ToInt32(LtDev.HumNonConsAlarmDelay[0])];
			NewSensor2.MaxConsecAlertDelay = 255;
			NewSensor2.MaxNonConsecAlertDelay = 255;

			NewSensor2.MeasurementUnits = DraveFenIO.SENSOR_SCALE.HUMIDITY;
			NewSensor2.UpperLimit = 100.0d;
			NewSensor2.UpperRated = 100.0d;
			NewSensor2.LowerLimit = 0.0d;
			NewSensor2.LowerRated = 0.0d;

			// Humidity alerts are signed words in tenths of a percent; for example 655 gives 65.5.
			NewSensor2.UpperAlert = ByteConverter.ToSigned(Convert.ToUInt16(ByteConverter.BytesToUInt(GetByteRange(LtDev.HumAlarmUpper[0], LtDev.HumAlarmUpper[1], RawData)))) / 10.0d;
			NewSensor2.LowerAlert = ByteConverter.ToSigned(Convert.ToUInt16(ByteConverter.BytesToUInt(GetByteRange(LtDev.HumAlarmLower[0], LtDev.HumAlarmLower[1], RawData)))) / 10.0d;

			ltb = GetByteRange(LtDev.HumCalDate[0], LtDev.HumCalDate[1], RawData);

			// UpdateSensor is called only after the delays are set, because SHOW_ALERT depends on
			// them.
			UpdateSensor(ref NewSensor2);
			LtLog.Sensors.Add(NewSensor2);
		}

		/// <summary>
		/// Each record is 4 bytes starting at offset i: the word at i + 2 carries temperature, the
		/// word at i carries humidity in its low 12 bits plus event bits in its top two. A non-zero
		/// iDirectValue replaces both words with that value and skips all alert and limit checks.
		/// </summary>
		internal override DraveFenIO.SensorReading GetSensorReading(UInt32 i, DraveFenIO.READING_ATTRIBUTES SReadingAttributes,
			ref DraveFenIO.ProductInfo LtLog, UInt16 iDirectValue = 0)
		{
			DraveFenIO.SensorReading NewReading = new DraveFenIO.SensorReading();

			DraveFenIO.READING_ATTRIBUTES RA_Channel0 = SReadingAttributes;
			DraveFenIO.READING_ATTRIBUTES RA_Channel1 = SReadingAttributes;

			UInt16 RawReading0 = 0, RawReading1 = 0;
			if (iDirectValue == 0)
			{
				NewReading.TimeStamp = LtLog.LastReading;
				RawReading0 = Convert.ToUInt16(ByteConverter.BytesToUInt(GetByteRange(i + 2, 2, RawData)));
				RawReading1 = Convert.ToUInt16(ByteConverter.BytesToUInt(GetByteRange(i, 2, RawData)));
			}
			else
			{
				NewReading.TimeStamp = DateTime.UtcNow;
				RawReading0 = iDirectValue;
				RawReading1 = iDirectValue;

				// Reduces the value into 1 to 4094 (0xFFE) by repeated subtraction; for example
				// 5000 becomes 906, while 8188 stops at 4094 because the loop only runs above
				// 0xFFE.
				while (RawReading1 > 0xFFE)
				{
					RawReading1 -= 0xFFE;
				}
				// A result of 0 would be marked invalid below, so it is moved to 1.
				if (RawReading1 == 0)
				{
					RawReading1 = 1;
				}
				NewReading.Comment = RawReading0.ToString() + ResourceStrings.GetString(470) + RawReading1.ToString();
			}

			UInt16 usw = 0;

			// Temperature uses the low 14 bits of the word.
			usw = Convert.ToUInt16(RawReading0 & 0x3FFF);		// remove the 2 MSBs
			// The value is clamped to the calibration range before conversion, so values outside
			// the range convert as the nearest limit.
			if (usw > CalibrationSets[0].UpperLimitADC)
			{
				usw = CalibrationSets[0].UpperLimitADC;
			}
			if (usw < CalibrationSets[0].LowerLimitADC)
			{
				usw = CalibrationSets[0].LowerLimitADC;
			}

			double dreading = CalibrationSets[0].AdcToValue(usw, SelectedScale);

			// 0xFFFF means the word holds no event bits; otherwise bit 15 marks an event and bit
			// 14 a download. In direct mode the word never exceeds 0xFFE, so neither bit is set.
			if (RawReading1 != 0xFFFF)
			{
				if ((RawReading1 & 0x8000) > 0)
				{
					RA_Channel0 |= DraveFenIO.READING_ATTRIBUTES.EVENT_MARKED;
				}

				if ((RawReading1 & 0x4000) > 0)
				{
					RA_Channel0 |= DraveFenIO.READING_ATTRIBUTES.EVENT_DOWNLOAD;
				}
			}

			// This test runs after clamping, so it compares the clamped value; an invalid reading
			// is returned as NaN.
			if ((usw > 0x3FFE) || (usw == 0))
			{
				RA_Channel0 |= DraveFenIO.READING_ATTRIBUTES.INVALID;
				dreading = double.NaN;
			}
			else
			{
				if (iDirectValue == 0)
				{
					if (usw >= CalibrationSets[0].UpperAlertADC)
					{
						RA_Channel0 |= DraveFenIO.READING_ATTRIBUTES.ABOVEALERT;
					}

					if (usw <= CalibrationSets[0].LowerAlertADC)
					{
						RA_Channel0 |= DraveFenIO.READING_ATTRIBUTES.BELOWALERT;
					}

					// Keeps the one-decimal display consistent with the ADC test. For example,
					// with an upper alert of 30.0, a reading of 29.97 rounds to 30.0 but is not
					// above the alert ADC, so it is moved to 29.94.
					if (Math.Round(dreading, 1) == LtLog.Sensors[0].UpperAlert)
					{
						if (!RA_Channel0.HasFlag(DraveFenIO.READING_ATTRIBUTES.ABOVEALERT))
						{
							dreading = LtLog.Sensors[0].UpperAlert - 0.06d;
						}
					}

					if (Math.Round(dreading, 1) == LtLog.Sensors[0].LowerAlert)
					{
						if (!RA_Channel0.HasFlag(DraveFenIO.READING_ATTRIBUTES.BELOWALERT))
						{
							dreading = LtLog.Sensors[0].LowerAlert + 0.06d;
						}
					}

					// Equality with a limit ADC can hold only when the clamp above was applied or
					// the reading was exactly at that limit.
					if (usw == CalibrationSets[0].UpperLimitADC)
					{
						RA_Channel0 |= DraveFenIO.READING_ATTRIBUTES.ABOVELIMIT;
					}

					if (usw == CalibrationSets[0].LowerLimitADC)
					{
						RA_Channel0 |= DraveFenIO.READING_ATTRIBUTES.BELOWLIMIT;
					}
				}
			}

			NewReading.Reading.Add(dreading);
			NewReading.ReadingAttributes.Add(RA_Channel0);

			// Humidity uses the low 12 bits, which excludes the event bits tested above.
			usw = Convert.ToUInt16(RawReading1 & 0x0FFF);		// remove the 4 MSBs

			if (usw > CalibrationSets[1].UpperLimitADC)
			{
				usw = CalibrationSets[1].UpperLimitADC;
			}
			if (usw < CalibrationSets[1].LowerLimitADC)
			{
				usw = CalibrationSets[1].LowerLimitADC;
			}

			// The temperature value just computed is passed in, including NaN when the temperature
			// was invalid.
			double dc2 = CalibrationSets[1].AdcToValue(usw, DraveFenIO.SENSOR_SCALE.HUMIDITY, dreading);

			// Humidity is kept within 0 to 100.
			if (dc2 > 100.0d)
			{
				dc2 = 100.0d;
			}
			if (dc2 < 0.0d)
			{
				dc2 = 0.0d;
			}

			if ((usw > 0x0FFE) || (usw == 0))
			{
				// An invalid humidity takes the temperature channel's attributes plus INVALID, so
				// event and alert bits of channel 0 carry over.
				RA_Channel1 = RA_Channel0 | DraveFenIO.READING_ATTRIBUTES.INVALID;
				dc2 = double.NaN;
			}
			else
			{
				if (iDirectValue == 0)
				{
					// For a valid humidity reading the event bits are only added when reading from
					// the log, not in direct mode.
					if (RawReading1 != 0xFFFF)
					{
						if (((RawReading1 & 0x8000) > 0))
						{
							RA_Channel1 |= DraveFenIO.READING_ATTRIBUTES.EVENT_MARKED;
						}

						if (((RawReading1 & 0x4000) > 0))
						{
							RA_Channel1 |= DraveFenIO.READING_ATTRIBUTES.EVENT_DOWNLOAD;
						}
					}

					if (usw >= CalibrationSets[1].UpperAlertADC)
					{
						RA_Channel1 |= DraveFenIO.READING_ATTRIBUTES.ABOVEALERT;
					}

					if (usw <= CalibrationSets[1].LowerAlertADC)
					{
						RA_Channel1 |= DraveFenIO.READING_ATTRIBUTES.BELOWALERT;
					}

					// Same one-decimal nudge as for temperature, using the humidity alerts in
					// Sensors[1].
					if (Math.Round(dc2, 1) == LtLog.Sensors[1].UpperAlert)
					{
						if (!RA_Channel1.HasFlag(DraveFenIO.READING_ATTRIBUTES.ABOVEALERT))
						{
							dc2 = LtLog.Sensors[1].UpperAlert - 0.06d;
						}
					}
					if (Math.Round(dc2, 1) == LtLog.Sensors[1].LowerAlert)
					{
						if (!RA_Channel1.HasFlag(DraveFenIO.READING_ATTRIBUTES.BELOWALERT))
						{
							dc2 = LtLog.Sensors[1].LowerAlert + 0.06d;
						}
					}

					if (usw == CalibrationSets[1].UpperLimitADC)
					{
						RA_Channel1 |= DraveFenIO.READING_ATTRIBUTES.ABOVELIMIT;
					}
					if (usw == CalibrationSets[1].LowerLimitADC)
					{
						RA_Channel1 |= DraveFenIO.READING_ATTRIBUTES.BELOWLIMIT;
					}
				}
			}
			NewReading.Reading.Add(dc2);
			NewReading.ReadingAttributes.Add(RA_Channel1);

			return (NewReading);
		}

		internal override DraveFenIO.START_METHOD GetStartMethod()
		{
			// Both button start and start at a set date and time are reported.
			return (DraveFenIO.START_METHOD.BUTTON | DraveFenIO.START_METHOD.DATE_TIME);
		}

		internal override UInt16 GetSampleLimit()
		{
			return 0x40;
		}

		/// <summary>
		/// Collect the configuration data of the logger
		/// </summary>
		/// <param name="LtDev"></param>
		/// <param name="WriteIfDifferent"></param>
		/// <returns></returns>
		internal override List<byte> ReadResponse(FirmwareProfile LtDev, Boolean WriteIfDifferent = false)
		{
			List<byte> dbytes = new List<byte>();
			UInt32 tAdr1 = LtDev.ConfigStart[0];
			UInt32 tLen1 = LtDev.ConfigEnd[0] - LtDev.ConfigStart[0];

			dbytes.AddRange(GetByteRange(tAdr1, tLen1, (!WriteIfDifferent ? RawData : PendingData)));

			// This span ends just before ConfigChecksum[0], so the checksum bytes are not part of
			// their own input.
			dbytes.AddRange(GetByteRange(LtDev.AlarmControl[0], LtDev.ConfigChecksum[0] - LtDev.AlarmControl[0], (!WriteIfDifferent ? RawData : PendingData)));

			dbytes.AddRange(GetByteRange(LtDev.InfoBlock[0], LtDev.InfoBlock[1] + LtDev.InfoBlock2[1] + LtDev.InfoBlock3[1], (!WriteIfDifferent ? RawData : PendingData)));

			return (dbytes);
		}

		/// <summary>
		/// Fills a default two-sensor description used before real values are read from a device.
		/// </summary>
		protected override void LoadProductInfo(ref DraveFenIO.ProductInfo NewDevice)
		{
			// Setting RevisionMajor to 2 here also selects the WriteByteAt path in
			// ReadDeviceStatus and battery calculation in ParseResponse.
			RevisionMajor = 2;

			DraveFenIO.ProductSensor NewSensor1 = new DraveFenIO.ProductSensor();

			NewSensor1.DeviceType = DraveFenIO.SENSOR_TYPE.TEMPERATURE;
			NewSensor1.Identifier = 0;
			NewSensor1.NumDecimalPoints = 2;

			NewSensor1.MaxConsecAlertDelay = 255;
			NewSensor1.MaxNonConsecAlertDelay = 255;
			NewSensor1.MeasurementUnits = DraveFenIO.SENSOR_SCALE.CELSIUS;
			NewSensor1.UpperRated = (int)UpperTempLimit;
			NewSensor1.LowerRated = (int)LowerTempLimit;
			NewSensor1.UpperLimit = (int)UpperTempLimit;
			NewSensor1.LowerLimit = (int)LowerTempLimit;
			NewSensor1.SensorFlags = (DraveFenIO.SENSOR_FLAGS.ACTIVE | DraveFenIO.SENSOR_FLAGS.CAN_ALERT | DraveFenIO.SENSOR_FLAGS.CAN_CLEAR_ALERT);

			NewSensor1.UpperAlert = 60.0d;
			NewSensor1.LowerAlert = -20.0d;

			NewDevice.Sensors.Clear();
			NewDevice.Sensors.Add(NewSensor1);

			DraveFenIO.ProductSensor NewSensor2 = new DraveFenIO.ProductSensor();

			NewSensor2.DeviceType = DraveFenIO.SENSOR_TYPE.HUMIDITY;
			NewSensor2.Identifier = 1;
			NewSensor2.NumDecimalPoints = 1;

			NewSensor2.MaxConsecAlertDelay = 255;
			NewSensor2.MaxNonConsecAlertDelay = 255;
			NewSensor2.MeasurementUnits = DraveFenIO.SENSOR_SCALE.HUMIDITY;
			NewSensor2.UpperRated = 100.0d;
			NewSensor2.LowerRated = 0.0d;
			NewSensor2.UpperLimit = 100.0d;
			NewSensor2.LowerLimit = 0.0d;
			NewSensor2.SensorFlags = (DraveFenIO.SENSOR_FLAGS.ACTIVE | DraveFenIO.SENSOR_FLAGS.CAN_ALERT | DraveFenIO.SENSOR_FLAGS.CAN_CLEAR_ALERT);

			NewSensor2.UpperAlert = 100.0d;
			NewSensor2.LowerAlert = 0.0d;

			NewDevice.Sensors.Add(NewSensor2);

			NewDevice.DeviceType = DeviceID;
			NewDevice.DeviceModel = DeviceModel;
			NewDevice.ProductID = ProductName;
			NewDevice.MaxChannelInfo = ChannelInfoBytes;
			NewDevice.MaxUserInfo = UserInfoBytes;
			NewDevice.MaxPassword = PasswordBytes;
			NewDevice.MaxDurationLimit = 255;
			NewDevice.MaxStartDelay = 16777214;
			NewDevice.MinLogInterval = MinLogInterval;
			NewDevice.MaxLogInterval = MaxLogInterval;
			NewDevice.MaxRecordDelay = MaxRecordDelay;
			// Reserves part of the buffer. Example: LogBufferSize 8000 gives 16000 / 256 = 62,
			// plus 2 is 64, so MaxReadings is 7936.
			NewDevice.MaxReadings = LogBufferSize - ((Convert.ToUInt32((LogBufferSize * 2) / 256) + 2));
			NewDevice.NumReadingsConfig = 0x1F40;
			NewDevice.MaxNumberSensors = 3;
			NewDevice.Battery = 1000;
			NewDevice.BatteryVoltage = 300;
			NewDevice.DaysRemainLife = -1;
			NewDevice.Version = ResourceStrings.GetString(7677);
			NewDevice.LogInterval = 300000;
			NewDevice.StartMethod = DraveFenIO.START_METHOD.BUTTON;
			NewDevice.StartMethodSupported = DraveFenIO.START_METHOD.BUTTON | DraveFenIO.START_METHOD.DATE_TIME;
			NewDevice.DeviceFlags = DraveFenIO.DEVICE_FLAGS.LOGGING_CONTINUOUS | DraveFenIO.DEVICE_FLAGS.CAN_PASSWORD_DOWNLOAD;

			NewDevice.ExtraFlags = DraveFenIO.EXTRA_FLAGS.FIXED_CELL | DraveFenIO.EXTRA_FLAGS.EVEN_INTERVAL;
		}

		/// <summary>
		/// Writes the sensor settings into the image in this order: control byte, delays, alert ADC
		/// words, alert value words, then ApplyCalibration.
		/// </summary>
		protected override void OnConfigure(FirmwareProfile LtDev, DraveFenIO.ProductInfo NewDevice,
												   DraveFenHandle LThDevice)
		{
			// Built by reversing the UpdateSensor mapping: bits come from Sensors[0] flags for
			// temperature and Sensors[1] flags for humidity, and a clear SHOW_ACTIVE sets
			// Persistent.
			AlertControlFlags ControlMask = AlertControlFlags.None;

			if (NewDevice.Sensors[0].SensorFlags.HasFlag(DraveFenIO.SENSOR_FLAGS.ALERT_LATCHED))
			{
				ControlMask |= AlertControlFlags.Loopback;
			}

			if (NewDevice.Sensors[0].SensorFlags.HasFlag(DraveFenIO.SENSOR_FLAGS.LO_ALERT_TRIGGER))
			{
				ControlMask |= AlertControlFlags.Enable;
			}

			if (NewDevice.Sensors[0].SensorFlags.HasFlag(DraveFenIO.SENSOR_FLAGS.HI_ALERT_TRIGGER))
			{
				ControlMask |= AlertControlFlags.Echo;
			}

			if (NewDevice.Sensors[0].SensorFlags.HasFlag(DraveFenIO.SENSOR_FLAGS.ALERT_CLEAR))
			{
				ControlMask |= AlertControlFlags.Invert;
			}

			if (!NewDevice.Sensors[0].SensorFlags.HasFlag(DraveFenIO.SENSOR_FLAGS.SHOW_ACTIVE))
			{
				ControlMask |= AlertControlFlags.Persistent;
			}

			if (NewDevice.Sensors[1].SensorFlags.HasFlag(DraveFenIO.SENSOR_FLAGS.ALERT_LATCHED))
			{
				ControlMask |= AlertControlFlags.Xoff;
			}

			if (NewDevice.Sensors[1].SensorFlags.HasFlag(DraveFenIO.SENSOR_FLAGS.LO_ALERT_TRIGGER))
			{
				ControlMask |= AlertControlFlags.Hardware;
			}
			if (NewDevice.Sensors[1].SensorFlags.HasFlag(DraveFenIO.SENSOR_FLAGS.HI_ALERT_TRIGGER))
			{
				ControlMask |= AlertControlFlags.Dtr;
			}

			// Only one byte of the mask is stored, taken as element 1 of the array from
			// UIntToBytes.
			SetByte(LtDev.AlarmControl[0], ByteConverter.UIntToBytes((uint)ControlMask, false)[1]);
			
			// A consecutive delay of 0 is replaced by the non-consecutive delay, and the
			// replacement is also written back to the sensor object.
			if (NewDevice.Sensors[0].ConsecutiveAlertDelay == 0)
			{
				NewDevice.Sensors[0].ConsecutiveAlertDelay = NewDevice.Sensors[0].NonConsecutiveAlertDelay;
			}
			if (NewDevice.Sensors[1].ConsecutiveAlertDelay == 0)
			{
				NewDevice.Sensors[1].ConsecutiveAlertDelay = NewDevice.Sensors[1].NonConsecutiveAlertDelay;
			}
			SetByte(LtDev.ConsAlarmDelay[0], ByteConverter.UIntToBytes(NewDevice.Sensors[0].ConsecutiveAlertDelay, false)[1]);
			SetByte(LtDev.NonConsAlarmDelay[0], ByteConverter.UIntToBytes(NewDevice.Sensors[0].NonConsecutiveAlertDelay, false)[1]);

			SetByte(LtDev.HumConsAlarmDelay[0], ByteConverter.UIntToBytes(NewDevice.Sensors[1].ConsecutiveAlertDelay, false)[1]);
			SetByte(LtDev.HumNonConsAlarmDelay[0], ByteConverter.UIntToBytes(NewDevice.Sensors[1].NonConsecutiveAlertDelay, false)[1]);

			// convert to ADCs
			UInt16 uUpperAdc = 0, uLowerAdc = 0, uHumUpperAdc = 0, uHumLowerAdc = 0, uUpperAlert = 0, uLowerAlert = 0, uHumUpperAlert = 0, uHumLowerAlert = 0;

			uUpperAdc = CalibrationSets[0].ToAdc(NewDevice.Sensors[0].UpperAlert, NewDevice.Sensors[0].MeasurementUnits);
			uLowerAdc = CalibrationSets[0].ToAdc(NewDevice.Sensors[0].LowerAlert, NewDevice.Sensors[0].MeasurementUnits);

			// Humidity alerts are converted with the temperature sensor's units and alert value
			// passed in, upper with upper and lower with lower.
			uHumUpperAdc = CalibrationSets[1].ToAdc(NewDevice.Sensors[1].UpperAlert, NewDevice.Sensors[0].MeasurementUnits,
															NewDevice.Sensors[0].UpperAlert);
			uHumLowerAdc = CalibrationSets[1].ToAdc(NewDevice.Sensors[1].LowerAlert, NewDevice.Sensors[0].MeasurementUnits,
															NewDevice.Sensors[0].LowerAlert);

			// Formats 0 and 1 store temperature alerts in tenths in the sensor's units. Later
			// formats store hundredths of °F; e.g. 25 °C becomes 77.000 °F and is stored as 7700.
			if (FormatVersion < 2)
			{
				uUpperAlert = ByteConverter.ToUnsigned(Convert.ToInt16(NewDevice.Sensors[0].UpperAlert * 10.0d));
				uLowerAlert = ByteConverter.ToUnsigned(Convert.ToInt16(NewDevice.Sensors[0].LowerAlert * 10.0d));
			}
			else
			{
				// The cast truncates toward zero; for example 77.0049 °F times 100 gives 7700.49,
				// stored as 7700.
				uUpperAlert = ByteConverter.ToUnsigned((short)(SensorMath.ConvertTemperature(NewDevice.Sensors[0].UpperAlert,
					 NewDevice.Sensors[0].MeasurementUnits, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3) * 100.0d));
				uLowerAlert = ByteConverter.ToUnsigned((short)(SensorMath.ConvertTemperature(NewDevice.Sensors[0].LowerAlert,
					NewDevice.Sensors[0].MeasurementUnits, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3) * 100.0d));
			}

			// Humidity alerts are stored as tenths; Convert.ToInt16 rounds, so 65.54 becomes 655,
			// and it throws OverflowException outside the Int16 range.
			uHumUpperAlert = ByteConverter.ToUnsigned(Convert.ToInt16(NewDevice.Sensors[1].UpperAlert * 10.0d));
			uHumLowerAlert = ByteConverter.ToUnsigned(Convert.ToInt16(NewDevice.Sensors[1].LowerAlert * 10.0d));

			SetWord(LtDev.AlarmUpperAdc[0], uUpperAdc, false);
			SetWord(LtDev.AlarmLowerAdc[0], uLowerAdc, false);
			
			SetWord(LtDev.AlarmUpper[0], uUpperAlert, false);
			SetWord(LtDev.AlarmLower[0], uLowerAlert, false);

			SetWord(LtDev.HumAlarmUpperAdc[0], uHumUpperAdc, false);
			SetWord(LtDev.HumAlarmLowerAdc[0], uHumLowerAdc, false);
			
			SetWord(LtDev.HumAlarmUpper[0], uHumUpperAlert, false);
			SetWord(LtDev.HumAlarmLower[0], uHumLowerAlert, false);

			ApplyCalibration(LtDev, NewDevice, false);
		}

		/// <summary>
		/// Revision 2 and above write a byte of value 128 at the SwitchOnCount address; earlier
		/// revisions ask the port for status instead.
		/// </summary>
		internal override DraveFenIO.ERROR_CODES ReadDeviceStatus(SerialDeviceBase LtPort, FirmwareProfile LtDev)
		{
			DraveFenIO.ERROR_CODES ltResponse = DraveFenIO.ERROR_CODES.SUCCESS;

			if (RevisionMajor > 1)
			{
				ltResponse = WriteByteAt(LtPort, 128, LtDev.SwitchOnCount[0]);
			}
			else
			{
				ltResponse = LtPort.RequestStatus();
			}

			return (ltResponse);
		}

		protected override DraveFenIO.ERROR_CODES ParseResponse(FirmwareProfile LtDev, ref DraveFenIO.ProductInfo LtLog, List<byte> ldata)
		{
			SetBatteryInfo(ref LtLog);

			// The battery voltage is recalculated only when RevisionMajor is above 0, overwriting
			// what SetBatteryInfo set.
			if (RevisionMajor > 0)
			{
				LtLog.BatteryVoltage = CalculateBatteryCapacity(LtDev);
			}

			LtLog.ExtraFlags = DraveFenIO.EXTRA_FLAGS.FIXED_CELL | DraveFenIO.EXTRA_FLAGS.EVEN_INTERVAL;

			if (FormatVersion == 0)
			{
				// For format 0 this assignment replaces the two flags set just above with the
				// upgrade flag alone.
				LtLog.ExtraFlags = DraveFenIO.EXTRA_FLAGS.HAXO_CAN_FORMAT_UPGRADE_2;
			}

			// The calibration result is returned, but ConfigureSensor runs whether or not it
			// succeeded.
			DraveFenIO.ERROR_CODES ltResult = ValidateCalibration(LtDev);

			ConfigureSensor(LtDev, ref LtLog, 0);

			return (ltResult);
		}

		/// <summary>
		/// Change the alarm storage format, converting the stored temperature alerts when needed
		/// </summary>
		/// <param name="NewFormat"></param>
		/// <param name="LtDev"></param>
		/// <param name="LtLog"></param>
		/// <returns></returns>
		internal override DraveFenIO.ERROR_CODES SetChannelMode(byte NewFormat, FirmwareProfile LtDev, DraveFenIO.ProductInfo LtLog)
		{
			ErrorCode = DraveFenIO.ERROR_CODES.SUCCESS;

			// Asking for the current format changes nothing and leaves the checksum as it is.
			if (FormatVersion == NewFormat)
			{
				return (ErrorCode);
			}

			// Only a move from format 0 or 1 to format 2 or later converts the alert words; for
			// example a stored 300 read as Celsius is 30.0 °C, which becomes 86.000 °F and is
			// stored as 8600. Other changes only rewrite the version byte.
			if ((FormatVersion < 2) && (NewFormat > 1))
			{
				double dupper = Convert.ToDouble(ByteConverter.ToSigned(Convert.ToUInt16(ByteConverter.BytesToUInt(GetByteRange(LtDev.AlarmUpper[0], LtDev.AlarmUpper[1], RawData))))) / 10.0d;
				double dlower = Convert.ToDouble(ByteConverter.ToSigned(Convert.ToUInt16(ByteConverter.BytesToUInt(GetByteRange(LtDev.AlarmLower[0], LtDev.AlarmLower[1], RawData))))) / 10.0d;

				DraveFenIO.SENSOR_SCALE FSS = DraveFenIO.SENSOR_SCALE.CELSIUS;
				if (DataFlags.HasFlag(DraveFenIO.DATA_FLAGS.PASSWORD_DOWNLOAD))
				{
					FSS = DraveFenIO.SENSOR_SCALE.FAHRENHEIT;
				}

				dupper = SensorMath.ConvertTemperature(dupper, FSS, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3) * 100.0d;
				dlower = SensorMath.ConvertTemperature(dlower, FSS, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3) * 100.0d;

				SetWord(LtDev.AlarmUpper[0], ByteConverter.ToUnsigned(Convert.ToInt16(dupper)), false);
				SetWord(LtDev.AlarmLower[0], ByteConverter.ToUnsigned(Convert.ToInt16(dlower)), false);
			}

			SetByte(LtDev.FormatVersionAddress[0], NewFormat);
			FormatVersion = NewFormat;

			// After the change the format upgrade is no longer offered and password download is
			// marked as available.
			LtLog.ExtraFlags &= ~DraveFenIO.EXTRA_FLAGS.HAXO_CAN_FORMAT_UPGRADE_2;
			LtLog.DeviceFlags |= DraveFenIO.DEVICE_FLAGS.CAN_PASSWORD_DOWNLOAD;

			// The checksum is computed after the writes above, over the bytes that ReadResponse
			// collects from PendingData.
			byte[] csc = ByteConverter.ChecksumBytes(ReadResponse(LtDev, true).ToArray());

			// A zero address means the profile has no configuration checksum, so nothing is
			// written.
			if (LtDev.ConfigChecksum[0] != 0)
			{
				// The first checksum byte goes into the high half of the word and the second into
				// the low half.
				SetWord(LtDev.ConfigChecksum[0], (UInt16)((csc[0] << 8) + csc[1]), false);
			}

			return (ErrorCode);
		}

		internal Boolean IsSupportedFirmware(FirmwareProfile LtDev)
		{
			// Accepts the device only if the byte at CalExtraStart is 0, the first nibble of the
			// firmware byte is below 4 and the second is below 3.
			byte[] lbytes = ByteConverter.SplitNibbles(RawData[Convert.ToInt32(LtDev.FirmwareVersion[0])]);

			if ((RawData[Convert.ToInt32(LtDev.CalExtraStart[0])] == 0x00) &&
				(lbytes[0] < 4) &&
				(lbytes[1] < 3))
			{
				return (true);
			}
			return (false);
		}

		internal override Boolean IsValidSensorId(byte revid)
		{
			// Values 2 and above are accepted.
			if (revid > 1)
			{
				return (true);
			}

			return (false);
		}

		internal override Boolean IsValidChannel(byte revid)
		{
			return (false);
		}

		internal override Boolean IsValidRegister(byte revid)
		{
			// Values 0 to 3 are accepted.
			return (revid <= 3);
		}

		internal override Boolean IsValidCommand(byte revid)
		{
			return (false);
		}

		/// <summary>
		/// Only the product name is filled in; the result is always SUCCESS.
		/// </summary>
		protected override DraveFenIO.ERROR_CODES OpenDevice(FirmwareProfile LtDev, ref DraveFenIO.ProductInfo piNewDevice)
		{
			DraveFenIO.ERROR_CODES ltResult = DraveFenIO.ERROR_CODES.SUCCESS;

			piNewDevice.ProductID = ProductName;

			return (ltResult);
		}
	}
}
