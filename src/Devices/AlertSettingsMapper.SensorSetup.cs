/*
 * Builds a single sensor description from a calibration image and checks that image's checksum.
 * ConfigureSensor reads limits from CalibrationSets and alarm words from RawData, at offsets given
 * by a FirmwareProfile, then replaces pi's sensor list. HasValidSignature asks ReadResponse to
 * join profile-defined byte ranges into one stream and compares that stream's checksum with the
 * two stored bytes at cCalchecksum. Which ranges are joined depends on FirmwareVersion,
 * RevisionMajor and FormatVersion. The other overrides return fixed answers about start methods,
 * sync flags, reading logging and buffer size.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Linq;

using DraveFen.SDK.DraveFenIO;

#endregion

namespace Devices
{
    internal partial class AlertSettingsMapper : CalibrationReaderBase
    {
        #region First Analogue Sensor

        /// <summary>
        /// Readings are fixed at Celsius with two decimals, so the rated bounds from UpperTempLimit
        /// and LowerTempLimit go through a Celsius-to-Celsius conversion only to apply that
        /// precision.
        /// </summary>
        internal override void ConfigureSensor(FirmwareProfile calStructure, ref ProductInfo pi, int firstSensor)
        {
            ProductSensor sensor = new ProductSensor();

            sensor.DeviceType = CalibrationSets[firstSensor].SensorType;
            sensor.Identifier = Convert.ToUInt16(firstSensor);
            sensor.NumDecimalPoints = 2;
            sensor.MeasurementUnits = DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS;
            sensor.UpperRated = SensorMath.ConvertTemperature((int)UpperTempLimit, SENSOR_SCALE.CELSIUS, sensor.MeasurementUnits, sensor.NumDecimalPoints);
            sensor.LowerRated = SensorMath.ConvertTemperature((int)LowerTempLimit, SENSOR_SCALE.CELSIUS, sensor.MeasurementUnits, sensor.NumDecimalPoints);

            // Stored set limits are read on the USER1 scale for USRIC4P and on USER5 for every
            // other device type, then converted to Celsius with two decimals.
            SENSOR_SCALE scale = (pi.DeviceType == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC4P) ? SENSOR_SCALE.USER1 : SENSOR_SCALE.USER5;
            sensor.UpperLimit = SensorMath.ConvertTemperature(CalibrationSets[firstSensor].UpperLimit,
                                scale, sensor.MeasurementUnits, sensor.NumDecimalPoints);
            sensor.LowerLimit = SensorMath.ConvertTemperature(CalibrationSets[firstSensor].LowerLimit,
                                scale, sensor.MeasurementUnits, sensor.NumDecimalPoints);

            // There are two alarm layouts. When RaiseUpperLimitsSystemAlert holds for DeviceID,
            // six raw alarm words are kept and delays are capped at pi.MaxReadings. Otherwise two
            // two's-complement values are kept and delays are capped at 255.
            if (ByteConverter.RaiseUpperLimitsSystemAlert(this.DeviceID))
            {
                // Each entry reads a profile [offset, length] range, byte-swaps it and widens it
                // to an unsigned integer. The cast to short keeps the low 16 bits in the default
                // unchecked context, so a raw 0xFFF6 is stored as -10.
                USricRawAlerts = new int[6];

                // raw alert limits used to set the alert field.
                USricRawAlerts[0] = (short)ByteConverter.GetUIntFromBytes(ByteConverter.ReorderBytes(
                                            GetByteRange(calStructure.cEA_LowerAlarmLimit[0], calStructure.cEA_LowerAlarmLimit[1], RawData)));

                USricRawAlerts[1] = (short)ByteConverter.GetUIntFromBytes(ByteConverter.ReorderBytes(
                                            GetByteRange(calStructure.cEB_AcceptableAlarmLimit[0], calStructure.cEB_AcceptableAlarmLimit[1], RawData)));

                USricRawAlerts[2] = (short)ByteConverter.GetUIntFromBytes(ByteConverter.ReorderBytes(
                                            GetByteRange(calStructure.cEC_NormalAlarmLimit[0], calStructure.cEC_NormalAlarmLimit[1], RawData)));

                USricRawAlerts[3] = (short)ByteConverter.GetUIntFromBytes(ByteConverter.ReorderBytes(
                                            GetByteRange(calStructure.cED_AcceptableAlarmLimit[0], calStructure.cED_AcceptableAlarmLimit[1], RawData)));

                USricRawAlerts[4] = (short)ByteConverter.GetUIntFromBytes(ByteConverter.ReorderBytes(
                                            GetByteRange(calStructure.cEE_HighAlarmLimit[0], calStructure.cEE_HighAlarmLimit[1], RawData)));


                USricRawAlerts[5] = (short)ByteConverter.GetUIntFromBytes(ByteConverter.ReorderBytes(
                                            GetByteRange(calStructure.cEF_ErrorAlarmLimit[0], calStructure.cEF_ErrorAlarmLimit[1], RawData)));

                sensor.MaxConsecAlertDelay = (ushort)pi.MaxReadings;
                sensor.MaxNonConsecAlertDelay = (ushort)pi.MaxReadings;

            }
            else
            {
                // UsricRawHigh is read from the cEA_LowerAlarmLimit range and UsricRawLow from the
                // cEB_AcceptableAlarmLimit range, as the code stands.
                UsricRawHigh = (short)SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.GetUIntFromBytes(ByteConverter.ReorderBytes(
                                            GetByteRange(calStructure.cEA_LowerAlarmLimit[0], calStructure.cEA_LowerAlarmLimit[1], RawData)))));

                UsricRawLow = (short)SensorMath.DecodeTwosComplement(Convert.ToUInt16(ByteConverter.GetUIntFromBytes(ByteConverter.ReorderBytes(
                                            GetByteRange(calStructure.cEB_AcceptableAlarmLimit[0], calStructure.cEB_AcceptableAlarmLimit[1], RawData)))));

                sensor.MaxConsecAlertDelay = 255;
                sensor.MaxNonConsecAlertDelay = 255;
            }



            // UpdateSensor runs before the alert-clear flag is OR-ed in and before
            // ApplyLegacyAlerts, so those two steps act on whatever it leaves in sensor.
            UpdateSensor(ref sensor);

            // master alarm clear

            if (pi.DAControl.HasFlag(DACONTROL_FLAGS.MASTER_ALARM_CLEAR))
                sensor.SensorFlags |= SENSOR_FLAGS.ALERT_CLEAR;

            ApplyLegacyAlerts(calStructure, ref sensor, pi);
            // The date bytes are decoded without ReorderBytes, unlike the alarm words.
            // CalInstallKey is the single byte at cCalType[0].
            byte[] bCalDate = GetByteRange(calStructure.cCalibratedOn[0], calStructure.cCalibratedOn[1], RawData);
            sensor.CalibratedOn = DecodeDate(ByteConverter.GetUIntFromBytes(bCalDate));
            sensor.CalInstallKey = RawData[Convert.ToInt32(calStructure.cCalType[0])];

            // Clearing first leaves pi with exactly this one sensor, whatever the list held
            // before.
            pi.Sensors.Clear();
            pi.Sensors.Add(sensor);
        }

        /// <summary>
        /// The two start flags are combined, so both a button press and a scheduled date/time are
        /// reported.
        /// </summary>
        internal override DraveFen.SDK.DraveFenIO.START_METHOD GetStartMethod()
        {
            return START_METHOD.BUTTON | START_METHOD.DATE_TIME;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Only flag values 0, 1 and 2 pass; any value from 3 to 255 is rejected.
        /// </summary>
        internal override bool IsValidRegister(byte bSyncFlag)
        {
            // usbric can only stop, start_first and done.
            return bSyncFlag <= 2;
        }

        protected override bool ShouldLogReading(FirmwareProfile calStructure, ProductInfo pi)
        {
            // With Connected or Locked status set, every reading is logged; the pointer checks
            // apply only when neither flag is set.
            if (!(LTStatus.HasFlag(StatusFlags.Connected) || LTStatus.HasFlag(StatusFlags.Locked)))
            {
                // Otherwise a reading is refused once WritePointer goes past a positive
                // StartPointer. When it equals the limit, or the limit is zero or negative, it is
                // logged only while not paused and WritePointer equals StartPointer.
                if ((this.StartPointer <= 0) || (this.WritePointer >= this.StartPointer))
                {
                    // For example, with StartPointer 10 a WritePointer of 12 returns false, while
                    // a WritePointer of 10 with Paused clear returns true.
                    return !LTStatus.HasFlag(StatusFlags.Paused) && this.StartPointer == this.WritePointer;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true only when LogBufferSize is strictly below MaxBuffer; equal sizes count as
        /// large enough.
        /// </summary>
        internal override bool IsBufferTooSmall(FirmwareProfile calStructure)
        {
            if (LogBufferSize < MaxBuffer)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The stored checksum is the two consecutive RawData bytes at cCalchecksum[0] and
        /// cCalchecksum[0] + 1, compared in order with checksum[0] and checksum[1].
        /// </summary>
        internal override bool HasValidSignature(FirmwareProfile calStructure)
        {
            List<byte> bCalBuff = ReadResponse(calStructure, false);
            byte[] checkSum = ByteConverter.GetChecksum(bCalBuff.ToArray());

            if (RawData[Convert.ToInt32(calStructure.cCalchecksum[0])] == checkSum[0])
            {
                if (RawData[Convert.ToInt32(calStructure.cCalchecksum[0] + 1)] == checkSum[1])
                    return true;
            }

            // Image data from a file gets a second attempt. Before the checksum is recomputed,
            // cTAt10ms[1] bytes in the joined stream are replaced with GetByteValue's result.
            if (FromFile)
            {
                // adjust for start of logged data
                int nReadPos = bCalBuff.Count - (int)(calStructure.cCalchecksum[0] - calStructure.cTAt10ms[0]);
                // On firmware 12 the ctrip range is appended after the trailer, so its length,
                // computed the same way as in ReadResponse, is also stepped back over.
                if (this.FirmwareVersion == 12)
                    nReadPos -= (int)(calStructure.cCalEAlarmSSIveryhi[0] + calStructure.cCalEAlarmSSIveryhi[1] -
                        calStructure.cCtripStart[0] + 2);
                byte[] tmp;
                tmp = ByteConverter.GetByteValue(calStructure, bCalBuff.GetRange(nReadPos, (int)calStructure.cTAt10ms[1]));
                for (int n = 0; n < calStructure.cTAt10ms[1]; n++)
                    bCalBuff[nReadPos + n] = tmp[n];

                checkSum = ByteConverter.GetChecksum(bCalBuff.ToArray());

                if (RawData[Convert.ToInt32(calStructure.cCalchecksum[0])] == checkSum[0])
                {
                    if (RawData[Convert.ToInt32(calStructure.cCalchecksum[0] + 1)] == checkSum[1])
                        return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Joins profile ranges from PendingData when bSyncAndCal is true, otherwise from RawData.
        /// The order matters because the checksum covers the joined bytes and HasValidSignature
        /// finds cTAt10ms by counting back from the end.
        /// </summary>
        internal override List<byte> ReadResponse(FirmwareProfile calStructure, bool bSyncAndCal = false)
        {
            List<byte> buffer = new List<byte>();
            // A length written as end[0] + end[1] - start covers the end field in full, while
            // end[0] - start stops just before that field. Here the range runs from
            // cPaperpower_tick through the last byte of cCalSoftVersion.
            buffer.AddRange(GetByteRange(calStructure.cPaperpower_tick[0], calStructure.cCalSoftVersion[0] +
                calStructure.cCalSoftVersion[1] - calStructure.cPaperpower_tick[0], bSyncAndCal ? PendingData : RawData));

            buffer.AddRange(GetByteRange(calStructure.cCalInstalledDay[0], calStructure.cCalOptions[0] -
                calStructure.cCalInstalledDay[0],
                bSyncAndCal ? PendingData : RawData));


            buffer.AddRange(GetByteRange(calStructure.cAbsoluteWakeTime[0], calStructure.cRelativeWakeTime[0] +
                calStructure.cRelativeWakeTime[1] - calStructure.cAbsoluteWakeTime[0], bSyncAndCal ? PendingData : RawData));

            buffer.AddRange(GetByteRange(calStructure.cDetailedStatus[0], calStructure.cTripleMAdcCalC[0] +
                calStructure.cTripleMAdcCalC[1] - calStructure.cDetailedStatus[0], bSyncAndCal ? PendingData : RawData));

            buffer.AddRange(GetByteRange(calStructure.cUserConfigStart[0], calStructure.cUserConfigEnd[0] -
                calStructure.cUserConfigStart[0], bSyncAndCal ? PendingData : RawData));

            // Shutdown bytes are part of the stream only for firmware 7, 8 and 12.
            if (this.FirmwareVersion == 7 || this.FirmwareVersion == 8 || this.FirmwareVersion == 12)
            {

                buffer.AddRange(GetByteRange(calStructure.cDeviceShutdown[0], calStructure.cDeviceShutdown[1],
                    bSyncAndCal ? PendingData : RawData));
            }

            // Newer layouts run the port range through the end of cPortConfigEnd. Older ones stop
            // two bytes past cLegacyPortEnd[0].
            if (this.FormatVersion > 0 || this.RevisionMajor > 4 || this.FirmwareVersion > 6)
            {
                buffer.AddRange(GetByteRange(calStructure.cCalChecksumPort[0], calStructure.cPortConfigEnd[0] +
                    calStructure.cPortConfigEnd[1] - calStructure.cCalChecksumPort[0],
                    bSyncAndCal ? PendingData : RawData));
            }
            else
            {
                buffer.AddRange(GetByteRange(calStructure.cCalChecksumPort[0], calStructure.cLegacyPortEnd[0] + 2 -
                    calStructure.cCalChecksumPort[0], bSyncAndCal ? PendingData : RawData));
            }

            // The range stops before cCalVect_63[0], so that entry is not included.
            buffer.AddRange(GetByteRange(calStructure.cCalVect_0[0], calStructure.cCalVect_63[0] -
                    calStructure.cCalVect_0[0], bSyncAndCal ? PendingData : RawData));

            // Firmware 8 and 12 read one contiguous span from the sensor block to one byte past
            // the end of cEF_ErrorAlarmLimit. Other versions read the sensor and alarm blocks
            // separately.
            if (this.FirmwareVersion == 8 || this.FirmwareVersion == 12)
            {
                buffer.AddRange(GetByteRange(calStructure.cSensorBlockStart[0], calStructure.cEF_ErrorAlarmLimit[0] +
                    calStructure.cEF_ErrorAlarmLimit[1] - calStructure.cSensorBlockStart[0] + 1,
                    bSyncAndCal ? PendingData : RawData));
            }
            else
            {
                buffer.AddRange(GetByteRange(calStructure.cSensorBlockStart[0], calStructure.cSensorBlockEnd[0] +
                    calStructure.cSensorBlockEnd[1] - calStructure.cSensorBlockStart[0],
                    bSyncAndCal ? PendingData : RawData));

                // Later revisions take the alarm block through one byte past the end of
                // cEF_ErrorAlarmLimit. Earlier ones end with cED_AcceptableAlarmLimit.
                if (this.RevisionMajor > 4 || this.FirmwareVersion > 6)
                {
                    buffer.AddRange(GetByteRange(calStructure.cAlarmBlockStart[0], calStructure.cEF_ErrorAlarmLimit[0] +
                        calStructure.cEF_ErrorAlarmLimit[1] - calStructure.cAlarmBlockStart[0] + 1,
                        bSyncAndCal ? PendingData : RawData));
                }
                else
                {
                    buffer.AddRange(GetByteRange(calStructure.cAlarmBlockStart[0], calStructure.cED_AcceptableAlarmLimit[0] +
                        calStructure.cED_AcceptableAlarmLimit[1] - calStructure.cAlarmBlockStart[0],
                        bSyncAndCal ? PendingData : RawData));
                }
            }

            // The trailer stops before cCalchecksum, so the stored checksum bytes are never part
            // of their own input.
            buffer.AddRange(GetByteRange(calStructure.cTrailerStart[0], calStructure.cCalchecksum[0] - calStructure.cTrailerStart[0],
                bSyncAndCal ? PendingData : RawData));

            // On firmware 12 the ctrip range starts one byte before cCtripStart. Its length is the
            // one HasValidSignature subtracts when locating cTAt10ms.
            if (this.FirmwareVersion == 12)
            {
                // ctrip
                buffer.AddRange(GetByteRange(calStructure.cCtripStart[0] - 1,
                    calStructure.cCalEAlarmSSIveryhi[0] + calStructure.cCalEAlarmSSIveryhi[1] -
                    calStructure.cCtripStart[0] + 2,
                    bSyncAndCal ? PendingData : RawData));
            }
            return buffer;
        }




        #endregion
    }
}
