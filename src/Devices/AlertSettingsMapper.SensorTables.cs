/*
 * Decodes a device memory image held in RawData into alert thresholds, calibration conversion
 * tables, credentials and calibration correction items. Every field is located by an address and
 * length pair from the FirmwareProfile and cut out with GetByteRange. Most multi-byte fields are
 * byte-reversed before conversion, and scaled values are divided by 80. The alert methods start
 * from the sensor's limits, tighten them with each enabled alert level, and then clamp the result
 * back inside the limits. Disabled levels instead write fixed raw values into the USricRawAlerts
 * arrays.
 */
using System;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    internal partial class AlertSettingsMapper : CalibrationReaderBase
    {
        /// <summary>
        /// Fills the sensor's UpperAlert and LowerAlert from one of two memory layouts, chosen by
        /// RevisionMajor and FirmwareVersion. The sensor's UpperLimit and LowerLimit must already
        /// be set, because both paths and the final clamp read them.
        /// </summary>
        protected void ApplyLegacyAlerts(FirmwareProfile profile, ref ProductSensor sensor, ProductInfo info)
        {
            // Newer devices (revision major above 4, or firmware version above 6) store one 5-byte
            // record per AlertControl entry. Older devices store exactly two levels at two
            // separate addresses.
            if (RevisionMajor > 4 || FirmwareVersion > 6)
            {
                // Seeding with the limits makes the loop keep the tightest enabled alert: the
                // lowest upper alert and the highest lower alert. Example: with limits 50 and -20
                // and enabled upper alerts of 40 and 30, UpperAlert ends at 30.
                sensor.UpperAlert = sensor.UpperLimit;
                sensor.LowerAlert = sensor.LowerLimit;

                for (int i = 0; i < info.AlertControl.Length; i++)
                {
                    if (info.AlertControl[i].HasFlag(ALERT_CONTROL.ENABLE_ALERT))
                    {
                        // Record i starts 5*i bytes past the first level address, and its length
                        // comes from AlertLevelAddress[1]. Example: a base of 0x100 with i = 2
                        // reads at 0x10A.
                        uint addr = Convert.ToUInt32(profile.AlertLevelAddress[0] + (i * 5));
                        // The decoded 16-bit value is divided by 80, so a decoded 1600 gives an
                        // alert of 20.0.
                        double alert = SensorMath
                            .DecodeTwosComplement(Convert.ToUInt16(ByteConverter.BytesToValue(
                            ByteConverter.ReverseBytes(
                            GetByteRange(addr, profile.AlertLevelAddress[1], RawData))))) / 80.0d;
                        // Any enabled entry without the UPPER_ALARM flag is handled as a lower
                        // alert.
                        if (info.AlertControl[i].HasFlag(ALERT_CONTROL.UPPER_ALARM))
                        {
                            if (alert < sensor.UpperAlert)
                            {
                                sensor.UpperAlert = alert;
                            }
                        }
                        else
                        {
                            if (alert > sensor.LowerAlert)
                            {
                                sensor.LowerAlert = alert;
                            }
                        }
                    }
                    else
                    {
                        // Disabled levels are not read from memory. Their raw slot is set to 8000
                        // for an upper entry or -8000 for a lower one, which is ±100 under the /80
                        // scaling used here.
                        if (info.AlertControl[i].HasFlag(ALERT_CONTROL.UPPER_ALARM))
                        {
                            USricRawAlerts[i] = 8000;
                        }
                        else
                        {
                            USricRawAlerts[i] = -8000;
                        }
                    }
                }
            }
            else
            {
                // In the older layout, AlertControl[0] sets the direction of the first stored
                // level and AlertControl[1] the direction of the second. ENABLE_ALERT is not
                // checked. If both entries point the same way, the second read overwrites the
                // first. AlertControl needs at least two entries.
                if (info.AlertControl[0].HasFlag(ALERT_CONTROL.UPPER_ALARM))
                {
                    sensor.UpperAlert = SensorMath
                        .DecodeTwosComplement(Convert.ToUInt16(ByteConverter.BytesToValue(
                        ByteConverter.ReverseBytes(
                        GetByteRange(profile.AlertLevelAddress[0], profile.AlertLevelAddress[1], RawData))))) / 80.0d;
                }
                else
                {
                    sensor.LowerAlert = SensorMath
                        .DecodeTwosComplement(Convert.ToUInt16(ByteConverter.BytesToValue(
                        ByteConverter.ReverseBytes(
                        GetByteRange(profile.AlertLevelAddress[0], profile.AlertLevelAddress[1], RawData))))) / 80.0d;
                }

                if (info.AlertControl[1].HasFlag(ALERT_CONTROL.UPPER_ALARM))
                {
                    sensor.UpperAlert = SensorMath
                        .DecodeTwosComplement(Convert.ToUInt16(ByteConverter.BytesToValue(
                        ByteConverter.ReverseBytes(
                        GetByteRange(profile.SecondAlertLevelAddress[0], profile.SecondAlertLevelAddress[1], RawData))))) / 80.0d;
                }
                else
                {
                    sensor.LowerAlert = SensorMath
                        .DecodeTwosComplement(Convert.ToUInt16(ByteConverter.BytesToValue(
                        ByteConverter.ReverseBytes(
                        GetByteRange(profile.SecondAlertLevelAddress[0], profile.SecondAlertLevelAddress[1], RawData))))) / 80.0d;
                }
            }

            // In the newer layout the loop only ever lowers UpperAlert from UpperLimit, so this
            // clamp mainly matters for the older layout, where stored values are taken as read.
            if (sensor.UpperAlert > sensor.UpperLimit)
            {
                sensor.UpperAlert = sensor.UpperLimit;
            }
            if (sensor.LowerAlert < sensor.LowerLimit)
            {
                sensor.LowerAlert = sensor.LowerLimit;
            }
        }

        /// <summary>
        /// Does the same work as the newer-layout path above, but for the second sensor. It uses
        /// AlertControl2, Sensor2AlertLevelAddress and USricRawAlerts2, and applies no firmware
        /// check.
        /// </summary>
        protected void ApplyAlternateAlerts(FirmwareProfile profile, ref ProductSensor sensor, ProductInfo info)
        {
            sensor.UpperAlert = sensor.UpperLimit;
            sensor.LowerAlert = sensor.LowerLimit;

            for (int i = 0; i < info.AlertControl2.Length; i++)
            {
                if (info.AlertControl2[i].HasFlag(ALERT_CONTROL.ENABLE_ALERT))
                {
                    uint addr = Convert.ToUInt32(profile.Sensor2AlertLevelAddress[0] + (i * 5));
                    double alert = SensorMath
                        .DecodeTwosComplement(Convert.ToUInt16(ByteConverter.BytesToValue(
                        ByteConverter.ReverseBytes(
                        GetByteRange(addr, profile.Sensor2AlertLevelAddress[1], RawData))))) / 80.0d;
                    if (info.AlertControl2[i].HasFlag(ALERT_CONTROL.UPPER_ALARM))
                    {
                        if (alert < sensor.UpperAlert)
                        {
                            sensor.UpperAlert = alert;
                        }
                    }
                    else
                    {
                        if (alert > sensor.LowerAlert)
                        {
                            sensor.LowerAlert = alert;
                        }
                    }
                }
                else
                {
                    if (info.AlertControl2[i].HasFlag(ALERT_CONTROL.UPPER_ALARM))
                    {
                        USricRawAlerts2[i] = 8000;
                    }
                    else
                    {
                        // A disabled lower alert gets 0 instead of -8000 when the second
                        // calibration set has a humidity scale. This step reads
                        // CalibrationSets[1], so at least two sets must exist.
                        USricRawAlerts2[i] = CalibrationSets[1].SensorScale == SENSOR_SCALE.HUMIDITY ? 0 : -8000;
                    }
                }
            }

            if (sensor.UpperAlert > sensor.UpperLimit)
            {
                sensor.UpperAlert = sensor.UpperLimit;
            }
            if (sensor.LowerAlert < sensor.LowerLimit)
            {
                sensor.LowerAlert = sensor.LowerLimit;
            }
        }

        /// <summary>
        /// Builds the conversion table and the upper and lower limits of the first calibration set,
        /// and of the second set when there is one. The table ID byte is always stored. Bit 0 of
        /// that byte must be set for the table itself to be read; otherwise the set's table fields
        /// and limits are left untouched.
        /// </summary>
        internal override void ReadSensorTable(FirmwareProfile profile)
        {
            CalibrationSets[0].TableID = RawData[Convert.ToInt32(profile.TableIdAddress[0])];
            if ((RawData[Convert.ToInt32(profile.TableIdAddress[0])] & 0x01) == 0x01)
            {
                // The first set is always Celsius. Only the second set checks bit 2 for humidity.
                CalibrationSets[0].ConversionTable.ValueScale = SENSOR_SCALE.CELSIUS;
                // The entry count is a single byte, so a table holds 0 to 255 points.
                CalibrationSets[0].ConversionTable.NumberEntries = RawData[Convert.ToInt32(profile.EntryCountAddress[0])];
                // Step is read as a signed value scaled by 1/80. CalCount, just below, is kept as
                // the raw unscaled 16-bit number.
                CalibrationSets[0].ConversionTable.Step = ByteConverter
                    .ToSigned(Convert.ToUInt16(ByteConverter.BytesToValue(
                    ByteConverter.ReverseBytes(
                    GetByteRange(profile.StepAddress[0], profile.StepAddress[1], RawData))))) / 80.0d;
                CalibrationSets[0].ConversionTable.CalCount = Convert.ToUInt16(ByteConverter.BytesToValue(
                    ByteConverter.ReverseBytes(
                    GetByteRange(profile.CalCountAddress[0], profile.CalCountAddress[1], RawData))));
                CalibrationSets[0].ConversionTable.MaxValue = SensorMath
                    .DecodeTwosComplement(Convert.ToUInt16(ByteConverter.BytesToValue(
                    ByteConverter.ReverseBytes(
                    GetByteRange(profile.MaxValueAddress[0], profile.MaxValueAddress[1], RawData))))) / 80.0d;
                CalibrationSets[0].ConversionTable.MinValue = SensorMath
                    .DecodeTwosComplement(Convert.ToUInt16(ByteConverter.BytesToValue(
                    ByteConverter.ReverseBytes(
                    GetByteRange(profile.MinValueAddress[0], profile.MinValueAddress[1], RawData))))) / 80.0d;

                // Only the 2-byte raw value of each entry is stored, at a 2-byte stride. Its
                // temperature is computed as MaxValue - Step*i, rounded to 2 decimals. Example:
                // MaxValue 100 and Step 0.5 give entry 3 a temperature of 98.5. MinValue is read
                // but not used here.
                for (int i = 0; i < CalibrationSets[0].ConversionTable.NumberEntries; i++)
                {
                    uint dataAddr = profile.TableDataAddress[0] + Convert.ToUInt32(i * 2);

                    ConversionPoint conversionPoint = new ConversionPoint(Math.Round(CalibrationSets[0].ConversionTable.MaxValue - (CalibrationSets[0].ConversionTable.Step * i), 2), Convert.ToUInt16(ByteConverter.BytesToValue(
                            ByteConverter.ReverseBytes(
                            GetByteRange(dataAddr, 2, RawData)))));

                    CalibrationSets[0].ConversionTable.ConversionPoints.Add(conversionPoint);

                    // A positive step means temperatures fall along the table, so the first point
                    // is the upper limit and the last is the lower. A zero or negative step
                    // reverses this. With zero entries neither limit is set. With one entry both
                    // limits get the same temperature.
                    if (CalibrationSets[0].ConversionTable.Step > 0)
                    {
                        if (i == 0)
                        {
                            CalibrationSets[0].UpperLimit = conversionPoint.Temperature;
                        }

                        if (i == CalibrationSets[0].ConversionTable.NumberEntries - 1)
                        {
                            CalibrationSets[0].LowerLimit = conversionPoint.Temperature;
                        }
                    }
                    else
                    {
                        if (i == 0)
                        {
                            CalibrationSets[0].LowerLimit = conversionPoint.Temperature;
                        }

                        if (i == CalibrationSets[0].ConversionTable.NumberEntries - 1)
                        {
                            CalibrationSets[0].UpperLimit = conversionPoint.Temperature;
                        }
                    }
                }
            }

            // The second set mirrors the first, using the Sensor2 addresses. It is read only when
            // more than one calibration set exists.
            if (CalibrationSets.Count > 1)
            {
                CalibrationSets[1].TableID = RawData[Convert.ToInt32(profile.Sensor2TableIdAddress[0])];
                if ((RawData[Convert.ToInt32(profile.Sensor2TableIdAddress[0])] & 0x01) == 0x01)
                {
                    // Bit 2 of the table ID byte (value 4) marks the second table as humidity
                    // rather than Celsius.
                    CalibrationSets[1].ConversionTable.ValueScale = (RawData[Convert.ToInt32(profile.Sensor2TableIdAddress[0])] & 4) == 4 ? SENSOR_SCALE.HUMIDITY : SENSOR_SCALE.CELSIUS;
                    CalibrationSets[1].ConversionTable.NumberEntries = RawData[Convert.ToInt32(profile.Sensor2EntryCountAddress[0])];
                    CalibrationSets[1].ConversionTable.Step = ByteConverter
                        .ToSigned(Convert.ToUInt16(ByteConverter.BytesToValue(
                        ByteConverter.ReverseBytes(
                        GetByteRange(profile.Sensor2StepAddress[0], profile.Sensor2StepAddress[1], RawData))))) / 80.0d;
                    CalibrationSets[1].ConversionTable.CalCount = Convert.ToUInt16(ByteConverter.BytesToValue(
                        ByteConverter.ReverseBytes(
                        GetByteRange(profile.Sensor2CalCountAddress[0], profile.Sensor2CalCountAddress[1], RawData))));
                    CalibrationSets[1].ConversionTable.MaxValue = SensorMath
                        .DecodeTwosComplement(Convert.ToUInt16(ByteConverter.BytesToValue(
                        ByteConverter.ReverseBytes(
                        GetByteRange(profile.Sensor2MaxValueAddress[0], profile.Sensor2MaxValueAddress[1], RawData))))) / 80.0d;
                    CalibrationSets[1].ConversionTable.MinValue = SensorMath
                        .DecodeTwosComplement(Convert.ToUInt16(ByteConverter.BytesToValue(
                        ByteConverter.ReverseBytes(
                        GetByteRange(profile.Sensor2MinValueAddress[0], profile.Sensor2MinValueAddress[1], RawData))))) / 80.0d;

                    for (int i = 0; i < CalibrationSets[1].ConversionTable.NumberEntries; i++)
                    {
                        uint dataAddr = profile.Sensor2TableDataAddress[0] + Convert.ToUInt32(i * 2);

                        ConversionPoint conversionPoint = new ConversionPoint(Math.Round(CalibrationSets[1].ConversionTable.MaxValue - (CalibrationSets[1].ConversionTable.Step * i), 2), Convert.ToUInt16(ByteConverter.BytesToValue(
                                ByteConverter.ReverseBytes(
                                GetByteRange(dataAddr, 2, RawData)))));

                        CalibrationSets[1].ConversionTable.ConversionPoints.Add(conversionPoint);

                        if (CalibrationSets[1].ConversionTable.Step > 0)
                        {
                            if (i == 0)
                            {
                                CalibrationSets[1].UpperLimit = conversionPoint.Temperature;
                            }

                            if (i == CalibrationSets[1].ConversionTable.NumberEntries - 1)
                            {
                                CalibrationSets[1].LowerLimit = conversionPoint.Temperature;
                            }
                        }
                        else
                        {
                            if (i == 0)
                            {
                                CalibrationSets[1].LowerLimit = conversionPoint.Temperature;
                            }

                            if (i == CalibrationSets[1].ConversionTable.NumberEntries - 1)
                            {
                                CalibrationSets[1].UpperLimit = conversionPoint.Temperature;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A zero first byte means the field is empty, and the existing Password or UserInfo is
        /// left as it was. Otherwise the bytes are null-trimmed and decoded as UTF-8.
        /// </summary>
        protected override void ReadCredentials(FirmwareProfile profile, ref ProductInfo info)
        {
            if (RawData[(int)profile.PasswordAddress[0]] != 0)
                info.Password = System.Text.UTF8Encoding.UTF8.GetString(ByteConverter.TrimNulls(
                    GetByteRange(profile.PasswordAddress[0], profile.PasswordAddress[1], RawData)));

            if (RawData[(int)profile.UserInfoAddress[0]] != 0)
                info.UserInfo = System.Text.UTF8Encoding.UTF8.GetString(ByteConverter.TrimNulls(
                    GetByteRange(profile.UserInfoAddress[0], profile.UserInfoAddress[1], RawData)));
        }

        /// <summary>
        /// Appends calibration correction items to CalibrationSets[index] and returns false if
        /// reading them throws. CalInstallKey is stored before the header check, so it is set even
        /// when there are no items.
        /// </summary>
        protected override bool ReadCorrectionItems(FirmwareProfile profile, byte sensorType, int index)
        {
            CalInstallKey = RawData[Convert.ToInt32(profile.CalInstallKeyAddress[0])];
            // A zero header byte means no correction data, which still counts as success.
            if (RawData[Convert.ToInt32(profile.CalHeaderAddress[0])] == 0)
            {
                return true;
            }

            // The header byte is split in two. Element 0 becomes CalVersion and element 1 is the
            // number of 3-byte records to read.
            byte[] calibrationData = ByteConverter.SplitNibbles(RawData[Convert.ToInt32(profile.CalHeaderAddress[0])]);

            CalVersion = calibrationData[0];

            // Any exception, such as a record past the end of RawData or an index outside
            // CalibrationSets, makes the method return false. Items added before the failure stay
            // in the list.
            try
            {
                for (int i = 0; i < calibrationData[1]; i++)
                {
                    uint address = Convert.ToUInt32(profile.CalDataAddress[0] + (i * 3));
                    // Unlike the other fields in this file, the 2-byte measurement is not
                    // byte-reversed before conversion.
                    Int16 rawMeas = ByteConverter.ToSigned(Convert.ToUInt16(ByteConverter.BytesToValue(
                        GetByteRange(address, 2, RawData))));
                    byte correction = RawData[Convert.ToInt32(address + 2)];

                    // Both the measurement and the correction are scaled by 1/10. Example: a raw
                    // 250 with a correction of 3 gives an item of (25.0, 0.3).
                    double rawMeasure = Convert.ToDouble(rawMeas) / 10;
                    double corr = Convert.ToDouble(ByteConverter.ToSigned(correction)) / 10;

                    CorrectionItem item = new CorrectionItem(rawMeasure, corr);

                    CalibrationSets[index].CorrectionItems.Add(item);
                }
            }
            catch { return false; }

            return true;
        }
    }
}
