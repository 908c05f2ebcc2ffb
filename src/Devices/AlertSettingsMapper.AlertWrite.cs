/*
 * Writes alert settings for one or two sensors to a device, and stops logging on it. OnConfigure
 * first clamps each alert's delay and threshold in prodInfo in place. It then picks a six-alert or
 * two-alert register layout by whether the sixth control address is nonzero, and sends control
 * bytes, delays and scaled thresholds through SendData and SendNumber. A second sensor's six
 * alerts follow when more than one sensor is listed, and ApplyCalibration runs last. StopLogging
 * clears a status bit read from the device, writes it back, and on newer firmware writes a further
 * flag, using StoppedLogging to skip repeat work once it has succeeded.
 */
using System;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    internal partial class AlertSettingsMapper : CalibrationReaderBase
    {
        /// <summary>
        /// Changes prodInfo in place, so clamped delays and thresholds and merged control bits stay
        /// in the caller's object after the call. Thresholds are held in SelectedScale and
        /// converted back to Celsius for sending. The limits are held in Celsius and converted into
        /// SelectedScale for clamping.
        /// </summary>
        protected override void OnConfigure(FirmwareProfile GetMiscUFx, ProductInfo prodInfo, DraveFenHandle sender)
        {
            //Alert control and tresholds
            ALERT_CONTROL GeneralAlertsAllowed = ALERT_CONTROL.LOWER_ALARM;

            // Runs over AlertControl.Length entries, so AlertDelay and AlertThreshold need at
            // least that many. Both branches below send these clamped values.
            for (int i = 0; i < prodInfo.AlertControl.Length; ++i)
            {
                // Delays are capped at one less than MaxReadings, computed in unsigned arithmetic;
                // with MaxReadings 4000, a delay of 5000 becomes 3999.
                if (prodInfo.AlertDelay[i] > prodInfo.MaxReadings - 1u)
                    prodInfo.AlertDelay[i] = (UInt16)(prodInfo.MaxReadings - 1u);

                // The Celsius limits are converted into SelectedScale, the scale the thresholds
                // are held in, before the comparison. A threshold outside the range is set to the
                // limit, with any fraction dropped by the int cast.
                if (prodInfo.AlertThreshold[i] > SensorMath.ConvertTemperature((int)UpperTempLimit, SENSOR_SCALE.CELSIUS, SelectedScale, 3))
                    prodInfo.AlertThreshold[i] = (int)SensorMath.ConvertTemperature((int)UpperTempLimit, SENSOR_SCALE.CELSIUS, SelectedScale, 3);

                if (prodInfo.AlertThreshold[i] < SensorMath.ConvertTemperature((int)LowerTempLimit, SENSOR_SCALE.CELSIUS, SelectedScale, 3))
                    prodInfo.AlertThreshold[i] = (int)SensorMath.ConvertTemperature((int)LowerTempLimit, SENSOR_SCALE.CELSIUS, SelectedScale, 3);
            }

            // A nonzero sixth control address selects the layout with six alerts, 16-bit delays
            // and merged control bits; otherwise only two alerts with byte-sized delays are
            // written.
            if (GetMiscUFx.AlertControlAddr6[0] != 0)
            {
                for (int i = 0; i < prodInfo.AlertControl.Length; ++i)
                {
                    // Only the LOWER_ALARM bit of the sender's current alert control is carried
                    // into the new value; every other bit comes from prodInfo alone.
                    prodInfo.AlertControl[i] = prodInfo.AlertControl[i] | (sender.Product.AlertControl[i] & GeneralAlertsAllowed);
                }

                // Each control value is truncated to its low byte when sent.
                SendData(GetMiscUFx.AlertControlAddr1[0], (byte)prodInfo.AlertControl[0]);
                SendData(GetMiscUFx.AlertControlAddr2[0], (byte)prodInfo.AlertControl[1]);

                SendData(GetMiscUFx.AlertControlAddr3[0], (byte)prodInfo.AlertControl[2]);
                SendData(GetMiscUFx.AlertControlAddr4[0], (byte)prodInfo.AlertControl[3]);
                SendData(GetMiscUFx.AlertControlAddr5[0], (byte)prodInfo.AlertControl[4]);
                SendData(GetMiscUFx.AlertControlAddr6[0], (byte)prodInfo.AlertControl[5]);

                // Each delay goes out as a 16-bit number, passed through SignedToUInt16 and
                // byte-swapped before SendNumber.
                SendNumber(GetMiscUFx.AlertDelayAddr1[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(prodInfo.AlertDelay[0], false)));
                SendNumber(GetMiscUFx.AlertDelayAddr2[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(prodInfo.AlertDelay[1], false)));

                SendNumber(GetMiscUFx.AlertDelayAddr3[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(prodInfo.AlertDelay[2], false)));
                SendNumber(GetMiscUFx.AlertDelayAddr4[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(prodInfo.AlertDelay[3], false)));
                SendNumber(GetMiscUFx.AlertDelayAddr5[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(prodInfo.AlertDelay[4], false)));
                SendNumber(GetMiscUFx.AlertDelayAddr6[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(prodInfo.AlertDelay[5], false)));

                // The threshold is converted from SelectedScale back to Celsius, multiplied by 80
                // and cast to short, which drops any fraction: a conversion giving 25.0 yields
                // 2000, and 25.01 also yields 2000. The result is swapped, passed through
                // SignedToUInt16 and swapped again before sending.
                UInt16 sendThreshold = ByteConverter.SwapEndian((short)(SensorMath.ConvertTemperature(prodInfo.AlertThreshold[0], SelectedScale, SENSOR_SCALE.CELSIUS, 3) * 80));

                SendNumber(GetMiscUFx.AlertThresholdAddr1[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(sendThreshold, false)));

                // sendThreshold is reused the same way for each of the remaining alerts.
                sendThreshold = ByteConverter.SwapEndian((short)(SensorMath.ConvertTemperature(prodInfo.AlertThreshold[1], SelectedScale, SENSOR_SCALE.CELSIUS, 3) * 80));

                SendNumber(GetMiscUFx.AlertThresholdAddr2[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(sendThreshold, false)));

                sendThreshold = ByteConverter.SwapEndian((short)(SensorMath.ConvertTemperature(prodInfo.AlertThreshold[2], SelectedScale, SENSOR_SCALE.CELSIUS, 3) * 80));

                SendNumber(GetMiscUFx.AlertThresholdAddr3[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(sendThreshold, false)));

                sendThreshold = ByteConverter.SwapEndian((short)(SensorMath.ConvertTemperature(prodInfo.AlertThreshold[3], SelectedScale, SENSOR_SCALE.CELSIUS, 3) * 80));

                SendNumber(GetMiscUFx.AlertThresholdAddr4[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(sendThreshold, false)));

                sendThreshold = ByteConverter.SwapEndian((short)(SensorMath.ConvertTemperature(prodInfo.AlertThreshold[4], SelectedScale, SENSOR_SCALE.CELSIUS, 3) * 80));

                SendNumber(GetMiscUFx.AlertThresholdAddr5[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(sendThreshold, false)));

                sendThreshold = ByteConverter.SwapEndian((short)(SensorMath.ConvertTemperature(prodInfo.AlertThreshold[5], SelectedScale, SENSOR_SCALE.CELSIUS, 3) * 80));

                SendNumber(GetMiscUFx.AlertThresholdAddr6[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(sendThreshold, false)));
            }
            else
            {
                // Control values here are written without the LOWER_ALARM merge used in the
                // six-alert branch.
                SendData(GetMiscUFx.AlertControlAddr1[0], (byte)prodInfo.AlertControl[0]);
                SendData(GetMiscUFx.AlertControlAddr2[0], (byte)prodInfo.AlertControl[1]);

                // The checked casts throw for a delay above 255. The catch then writes 255 to both
                // delay addresses, even when the first delay fitted and was already sent, so
                // delays 10 and 300 both end up as 255.
                try
                {
                    SendData(GetMiscUFx.AlertDelayAddr1[0], checked((byte)prodInfo.AlertDelay[0]));
                    SendData(GetMiscUFx.AlertDelayAddr2[0], checked((byte)prodInfo.AlertDelay[1]));
                }
                catch
                {
                    SendData(GetMiscUFx.AlertDelayAddr1[0], 255);
                    SendData(GetMiscUFx.AlertDelayAddr2[0], 255);
                }

                // Both thresholds are computed before either is sent, with the same
                // Celsius-times-80 scaling as the six-alert branch.
                UInt16 sendThreshold = ByteConverter.SwapEndian(
                    (short)(SensorMath.ConvertTemperature(prodInfo.AlertThreshold[0], SelectedScale, SENSOR_SCALE.CELSIUS, 3) * 80));

                UInt16 sendThreshold1 = ByteConverter.SwapEndian(
                    (short)(SensorMath.ConvertTemperature(prodInfo.AlertThreshold[1], SelectedScale, SENSOR_SCALE.CELSIUS, 3) * 80));

                SendNumber(GetMiscUFx.AlertThresholdAddr1[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(sendThreshold, false)));
                SendNumber(GetMiscUFx.AlertThresholdAddr2[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(sendThreshold1, false)));
            }

            // The second sensor's alerts always use six addresses, whichever layout was chosen
            // above, and are written only when at least two sensors are listed.
            if (prodInfo.Sensors.Count > 1)
            {
                // For a humidity sensor the range runs from 0 to the NO_UPPER_TEMP_LIMIT value,
                // taken as it is; for a temperature sensor the Celsius limits are used as in the
                // first loop.
                int upper = (int)(prodInfo.Sensors[1].MeasurementUnits == SENSOR_SCALE.HUMIDITY ? TEMP_LIMITS.NO_UPPER_TEMP_LIMIT : UpperTempLimit);
                int lower = (prodInfo.Sensors[1].MeasurementUnits == SENSOR_SCALE.HUMIDITY ? 0 : (int)LowerTempLimit);
                double upperLimit = (prodInfo.Sensors[1].MeasurementUnits == SENSOR_SCALE.HUMIDITY ? upper : SensorMath.ConvertTemperature(upper, SENSOR_SCALE.CELSIUS, SelectedScale, 3));
                double lowerLimit = (prodInfo.Sensors[1].MeasurementUnits == SENSOR_SCALE.HUMIDITY ? lower : SensorMath.ConvertTemperature(lower, SENSOR_SCALE.CELSIUS, SelectedScale, 3));

                // Unlike the first sensor, this sensor gets the LOWER_ALARM merge in every case,
                // together with the same delay cap as above.
                for (int i = 0; i < prodInfo.AlertControl2.Length; ++i)
                {
                    prodInfo.AlertControl2[i] = prodInfo.AlertControl2[i] | (sender.Product.AlertControl2[i] & GeneralAlertsAllowed);
                    if (prodInfo.AlertDelay2[i] > prodInfo.MaxReadings - 1u)
                        prodInfo.AlertDelay2[i] = (UInt16)(prodInfo.MaxReadings - 1u);

                    // Temperature limits are converted into the selected scale; humidity limits
                    // are used as they are.
                    if (prodInfo.AlertThreshold2[i] > upperLimit)
                        prodInfo.AlertThreshold2[i] = upperLimit;

                    if (prodInfo.AlertThreshold2[i] < lowerLimit)
                        prodInfo.AlertThreshold2[i] = lowerLimit;
                }

                SendData(GetMiscUFx.Sensor2AlertControlAddr1[0], (byte)prodInfo.AlertControl2[0]);
                SendData(GetMiscUFx.Sensor2AlertControlAddr2[0], (byte)prodInfo.AlertControl2[1]);

                SendData(GetMiscUFx.Sensor2AlertControlAddr3[0], (byte)prodInfo.AlertControl2[2]);
                SendData(GetMiscUFx.Sensor2AlertControlAddr4[0], (byte)prodInfo.AlertControl2[3]);
                SendData(GetMiscUFx.Sensor2AlertControlAddr5[0], (byte)prodInfo.AlertControl2[4]);
                SendData(GetMiscUFx.Sensor2AlertControlAddr6[0], (byte)prodInfo.AlertControl2[5]);

                SendNumber(GetMiscUFx.Sensor2AlertDelayAddr1[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(prodInfo.AlertDelay2[0], false)));
                SendNumber(GetMiscUFx.Sensor2AlertDelayAddr2[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(prodInfo.AlertDelay2[1], false)));

                SendNumber(GetMiscUFx.Sensor2AlertDelayAddr3[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(prodInfo.AlertDelay2[2], false)));
                SendNumber(GetMiscUFx.Sensor2AlertDelayAddr4[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(prodInfo.AlertDelay2[3], false)));
                SendNumber(GetMiscUFx.Sensor2AlertDelayAddr5[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(prodInfo.AlertDelay2[4], false)));
                SendNumber(GetMiscUFx.Sensor2AlertDelayAddr6[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(prodInfo.AlertDelay2[5], false)));

                // For a humidity sensor, HUMIDITY is passed to ConvertTemperature as the source
                // scale in place of SelectedScale, and the result is then scaled by 80 as for the
                // first sensor.
                SENSOR_SCALE convertToUnit = SelectedScale;

                if (prodInfo.Sensors[1].MeasurementUnits == SENSOR_SCALE.HUMIDITY)
                    convertToUnit = SENSOR_SCALE.HUMIDITY;

                UInt16 sendThreshold = ByteConverter.SwapEndian((short)(SensorMath.ConvertTemperature(prodInfo.AlertThreshold2[0], convertToUnit, SENSOR_SCALE.CELSIUS, 3) * 80));

                SendNumber(GetMiscUFx.Sensor2AlertThresholdAddr1[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(sendThreshold, false)));

                sendThreshold = ByteConverter.SwapEndian((short)(SensorMath.ConvertTemperature(prodInfo.AlertThreshold2[1], convertToUnit, SENSOR_SCALE.CELSIUS, 3) * 80));

                SendNumber(GetMiscUFx.Sensor2AlertThresholdAddr2[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(sendThreshold, false)));

                sendThreshold = ByteConverter.SwapEndian((short)(SensorMath.ConvertTemperature(prodInfo.AlertThreshold2[2], convertToUnit, SENSOR_SCALE.CELSIUS, 3) * 80));

                SendNumber(GetMiscUFx.Sensor2AlertThresholdAddr3[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(sendThreshold, false)));

                sendThreshold = ByteConverter.SwapEndian((short)(SensorMath.ConvertTemperature(prodInfo.AlertThreshold2[3], convertToUnit, SENSOR_SCALE.CELSIUS, 3) * 80));

                SendNumber(GetMiscUFx.Sensor2AlertThresholdAddr4[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(sendThreshold, false)));

                sendThreshold = ByteConverter.SwapEndian((short)(SensorMath.ConvertTemperature(prodInfo.AlertThreshold2[4], convertToUnit, SENSOR_SCALE.CELSIUS, 3) * 80));

                SendNumber(GetMiscUFx.Sensor2AlertThresholdAddr5[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(sendThreshold, false)));

                sendThreshold = ByteConverter.SwapEndian((short)(SensorMath.ConvertTemperature(prodInfo.AlertThreshold2[5], convertToUnit, SENSOR_SCALE.CELSIUS, 3) * 80));

                SendNumber(GetMiscUFx.Sensor2AlertThresholdAddr6[0], ByteConverter.SwapEndian(ByteConverter.SignedToUInt16(sendThreshold, false)));
            }

            // Calibration is applied after every alert write has been issued, on every path
            // through the method.
            ApplyCalibration(GetMiscUFx, prodInfo, false);
        }

        /// <summary>
        /// Returns SUCCESS without touching the device when StoppedLogging is already set or
        /// LTStatus lacks the Reserved flag. Otherwise it returns the status of the last write
        /// attempted.
        /// </summary>
        internal override ERROR_CODES StopLogging(SerialDeviceBase device, FirmwareProfile GetMiscUFx, bool forced = false)
        {
            if (!StoppedLogging)
            {
                if (LTStatus.HasFlag(StatusFlags.Reserved))
                {
                    // Byte 8 of the data read back is taken as the current status flags, and bit
                    // 0x80 is cleared from it; for example, 0xC5 becomes 0x45.
                    StatusFlags UFxBits = (StatusFlags)device.ReadData(0, 2)[8];

                    int clearedBits = (int)UFxBits & ~0x80;

                    UFxBits = (StatusFlags)clearedBits;

                    // A forced stop keeps only the Warning bit and clears all the others.
                    if (forced)
                    {
                        UFxBits &= StatusFlags.Warning;
                    }

                    ERROR_CODES Status = device.WriteMemoryByte(GetMiscUFx.MiscSettingAddr[0], (byte)UFxBits, 2);

                    if (Status == ERROR_CODES.SUCCESS)
                    {
                        // On firmware version 6 or lower no further write happens and
                        // StoppedLogging stays false, so a later call repeats the read and the
                        // write.
                        if (FirmwareVersion > 6)
                        {
                            // Writes 0 for a forced stop and 1 otherwise; StoppedLogging is set
                            // only when this write succeeds.
                            Status = device.WriteMemoryByte(GetMiscUFx.Str_Addr[0], (byte)(forced ? 0 : 1), 2);
                            if (Status == ERROR_CODES.SUCCESS)
                                StoppedLogging = true;
                        }
                    }

                    // A failed first write is returned here without the second write being tried.
                    return Status;
                }
            }

            return ERROR_CODES.SUCCESS;
        }
    }
}
