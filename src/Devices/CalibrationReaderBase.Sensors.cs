/*
 * Decodes a calibration reader's raw memory image into sensor readings, sensor settings,
 * calibration converters and memory-block slices. BuildConverters fills CalibrationSets from
 * sensor-type bytes, and GetSensorReading and ConfigureSensor then index into that list, so
 * BuildConverters must run and succeed first. GetSensorReading takes a 16-bit word from RawData or
 * ExtendedRawData, or a forced value. It masks and clamps the word, converts it through
 * CalibrationSets[0], then adds event and alert attributes from productInfo. AllocateMemoryBlocks
 * slices the tail of RawData into the primary and secondary block regions, and ShouldLogReading
 * combines write/start pointers with LTStatus flags.
 */
using System;
using System.Linq;

using DraveFen.SDK.DraveFenIO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Management;

namespace Devices {
    abstract partial class CalibrationReaderBase : DeviceBase {

        /// <summary>
        /// Returns one value and, for memory reads, one attribute set; a non-zero forceSensorValue
        /// is converted instead of memory, so zero always means "read from entry u32_entry" and a
        /// forced zero cannot be injected.
        /// </summary>
        internal virtual SensorReading GetSensorReading(uint u32_entry, READING_ATTRIBUTES attribute, ref ProductInfo productInfo, UInt16 forceSensorValue = 0) {
            SensorReading pair = new SensorReading();
            ushort sensorValue = 0;
            double value = 0;

            if (forceSensorValue == 0) {
                pair.TimeStamp = productInfo.LastReading;
                // Firmware 4, 6, 7 and 8 keep the word in ExtendedRawData with its byte order
                // reversed; other firmware reads the two bytes from RawData as stored.
                if(FirmwareVersion == 6 || FirmwareVersion == 4 || FirmwareVersion == 7 || FirmwareVersion == 8)
                    sensorValue = Convert.ToUInt16(ByteConverter.BytesToUInt32(ByteConverter.ReverseArray(GetByteRange(u32_entry, 2, ExtendedRawData))));
                else
                    sensorValue = Convert.ToUInt16(ByteConverter.BytesToUInt32(GetByteRange(u32_entry, 2, RawData)));
            } else {
                // A forced value gets the current UTC time and keeps the raw word as text in
                // Comment.
                pair.TimeStamp = DateTime.UtcNow;
                sensorValue = forceSensorValue;
                pair.Comment = sensorValue.ToString();
            }

            UInt16 readingVal = 0;
            if (FirmwareVersion < 4) {
                // Firmware below 4 keeps the low 14 bits, e.g. 0xC123 gives 0x0123; zero and
                // anything above 0x3F00 are marked invalid.
                readingVal = Convert.ToUInt16(sensorValue & (Int16)0x3FFF);
                if (readingVal > 0x3F00 || readingVal == 0)
                    attribute |= READING_ATTRIBUTES.INVALID;
            } else {
                // Later firmware keeps 12 bits and leaves bits 12-15 for the flags decoded further
                // down, e.g. 0xA345 gives 0x0345 with bits 15 and 13 set; zero, 0x0FFE and 0x0FFF
                // are invalid.
                readingVal = Convert.ToUInt16(sensorValue & (Int16)0x0FFF);
                if (readingVal > 0x0FFD || readingVal == 0)
                    attribute |= READING_ATTRIBUTES.INVALID;
                else if (FirmwareVersion == 5 && RevisionMajor > 1 || (FirmwareVersion > 5 && FirmwareVersion < 9)) {
                    // Bit 0x80 of the first table's TableID turns on disconnect detection: a count
                    // above UpperLimitADC becomes SENSOR_DISCONNECT as well as INVALID.
                    if ((CalibrationSets[0].TableID & 0x80) > 0) {
                        if (readingVal > CalibrationSets[0].UpperLimitADC)
                            attribute |= READING_ATTRIBUTES.SENSOR_DISCONNECT | READING_ATTRIBUTES.INVALID;
                    } 
                }
            }

            // Firmware 4, 6, 7 and 8 keep the 0x0FFE marker unclamped so the branches below can
            // still recognise it; every other count is clamped to one step outside the ADC limits,
            // e.g. UpperLimitADC 4000 and a count of 4050 gives 4001.
            if (! ( ( ( (FirmwareVersion == 6 || FirmwareVersion == 4 || FirmwareVersion == 7 || FirmwareVersion == 8) && ( (readingVal & 0x0FFF) == 0x0FFE ) /*ADC value correspons to a meaningless reading (Non-recoginzed sensor)*/ )) ) ) {
                if (readingVal > CalibrationSets[0].UpperLimitADC)
                    readingVal = Convert.ToUInt16(CalibrationSets[0].UpperLimitADC + 1);
                if (readingVal < CalibrationSets[0].LowerLimitADC)
                    readingVal = Convert.ToUInt16(CalibrationSets[0].LowerLimitADC - 1);
            }

            // Firmware 5 converts only when no calibration is pending; with one pending it falls
            // through to the final AdcToValue branch.
            if (FirmwareVersion == 5 && (!CalibrationPending)) {
                if (attribute.HasFlag(READING_ATTRIBUTES.SENSOR_DISCONNECT))
                    value = double.NaN;
                else
                    value = CalibrationSets[0].AdcToUnits(readingVal, SelectedScale);
            } else if (FirmwareVersion == 6 || FirmwareVersion == 7 || FirmwareVersion == 8 || FirmwareVersion == 12) {
                // A disconnect or the 0x0FFE marker yields NaN instead of a converted value.
                if (attribute.HasFlag(READING_ATTRIBUTES.SENSOR_DISCONNECT))
                    value = double.NaN;
                else if ((readingVal & 0x0FFF) == 0x0FFE) { // ADC value correspons to a meaningless reading (Non-recoginzed sensor)
                    value = double.NaN;
                    // USB_PAUSED also stops bit 13 from being read as a log pause further down,
                    // and any time-changed flag from the caller is removed.
                    attribute |= READING_ATTRIBUTES.EVENT_USB_PAUSED | READING_ATTRIBUTES.INVALID;
                    attribute &= ~READING_ATTRIBUTES.EVENT_TIME_CHANGED;
                } else if (!CalibrationPending) {
                    // The final argument false here and true for UsricRaw below picks between two
                    // modes of the same checked conversion.
                    value = CalibrationSets[0].AdcToUnitsChecked(readingVal, SelectedScale, false);
                } else  {
                    // CalibrationPending is set by BuildConverters when a firmware 12 second
                    // channel has no beta bytes.
                    value = CalibrationSets[0].AdcToValue(readingVal, SelectedScale);
                }

                // UsricRaw receives a rounded conversion even when the value above is NaN or came
                // from the pending path.
                pair.UsricRaw.Add((int)Math.Round(CalibrationSets[0].AdcToUnitsChecked(readingVal, SelectedScale, true)));
            } else if (FirmwareVersion == 4) {
                // Firmware 4 has no disconnect check; the marker count alone gives NaN.
                if((readingVal & 0x0FFF) == 0x0FFE) {// ADC value correspons to a meaningless reading (Non-recoginzed sensor)
                    value = double.NaN;
                    attribute |= READING_ATTRIBUTES.EVENT_USB_PAUSED | READING_ATTRIBUTES.INVALID;
                } else { 
                    value = CalibrationSets[0].AdcToValue(readingVal, SelectedScale);
                }
            } else {
                value = CalibrationSets[0].AdcToValue(readingVal, SelectedScale);
            }

            // Forced values stop here, so flag decoding and alert tests are skipped and
            // ReadingAttributes stays empty.
            if (forceSensorValue != 0) {
                pair.Reading.Add(value);
                return pair;
            }

            //The remaining flags are only applicable if this is a logger reading
            if(FirmwareVersion == 11) {
                // Firmware 11 gives bits 12-14 trigger and event meanings of its own, and bit 15
                // is not examined.
                if ((sensorValue & (1 << 12)) > 0)        // New Low Temp Trigger
                    attribute |= READING_ATTRIBUTES.LOWTRIGGER;
                if ((sensorValue & (1 << 13)) > 0)        // New High Temp Trigger
                    attribute |= READING_ATTRIBUTES.HIGHTRIGGER;
                if ((sensorValue & (1 << 14)) > 0)        // New Event Marked Warning Flag
                    attribute |= READING_ATTRIBUTES.EVENT_MARKED;
            } else {
                // A word of 0xFFFF sets none of the event flags below.
                if (! (sensorValue == 0xFFFF)) {
                    if (FirmwareVersion >= 4 && FirmwareVersion < 9) {
                        // Bit 13 is not read as a pause when the reading was already flagged as
                        // USB-paused by the 0x0FFE marker.
                        if (!attribute.HasFlag(READING_ATTRIBUTES.EVENT_USB_PAUSED)) {
                            if ((sensorValue & (1 << 13)) > 0) {        // New Log Paused Warning Flag
                                attribute |= READING_ATTRIBUTES.EVENT_PAUSED;
                            }
                        }
                    }


                    // Bit 12 marks a restart; whether it clears min/max or only records a time
                    // change depends on firmware and configuration.
                    if (FirmwareVersion == 5 || FirmwareVersion == 8) {
                        if ((sensorValue & (1 << 12)) > 0) {        // New Restart Warning Flag
                            // Firmware 5 with format above 2 (except 5) clears min/max unless
                            // MinMaxControl is in the Waiting state.
                            if (FirmwareVersion == 5 && FormatVersion > 2 && FormatVersion != 5) {
                                if (!MinMaxControl.HasFlag(LineState.Waiting))
                                    attribute |= READING_ATTRIBUTES.EVENT_MINMAX_CLEAR;
                                else
                                    attribute |= READING_ATTRIBUTES.EVENT_TIME_CHANGED;
                            } else if (FirmwareVersion == 8) {
                                // Firmware 8 clears min/max only when ENABLE_STOP is set in
                                // DAControl; otherwise the restart is treated as a time change.
                                if ((productInfo.DAControl & DACONTROL_FLAGS.ENABLE_STOP) > 0) {
                                    attribute |= READING_ATTRIBUTES.EVENT_MINMAX_CLEAR;
                                } else { //Time change do not clear min max or stats
                                    attribute |= READING_ATTRIBUTES.EVENT_TIME_CHANGED;
                                }
                            } else {
                                attribute |= READING_ATTRIBUTES.EVENT_TIME_CHANGED;
                            }                           
                        }
                    }
                    
                    if ((sensorValue & (1 << 15)) > 0)        // New Event Marked Warning Flag
                        attribute |= READING_ATTRIBUTES.EVENT_MARKED;
                    if ((sensorValue & (1 << 14)) > 0)        // New Link to computer Warning Flag
                        attribute |= READING_ATTRIBUTES.EVENT_DOWNLOAD;
                }
            }

            // Alert and limit attributes are evaluated only for readings not already marked
            // invalid.
            if (!attribute.HasFlag(READING_ATTRIBUTES.INVALID)) {
                if (FirmwareVersion < 4) {
                    // Firmware below 4 compares ADC counts with the relation inverted: a count at
                    // or below UpperAlertADC sets ABOVEALERT, and at or above LowerAlertADC sets
                    // BELOWALERT.
                    if (readingVal <= CalibrationSets[0].UpperAlertADC)
                        attribute |= READING_ATTRIBUTES.ABOVEALERT;
                    if (readingVal >= CalibrationSets[0].LowerAlertADC)
                        attribute |= READING_ATTRIBUTES.BELOWALERT;
                }
                else if (ByteConverter.ProductKeyOK(DeviceID)) {
                    // AlertControl and AlertThreshold are read in parallel by index; each entry is
                    // tested as an upper alarm or else as a lower one, and only entries with
                    // ENABLE_ALERT set an attribute. A NaN value fails every comparison and sets
                    // no alert.
                    for (int c = 0; c < productInfo.AlertControl.Length; c++) {
                        if (productInfo.AlertControl[c].HasFlag(ALERT_CONTROL.UPPER_ALARM)) {
                            if (value >= productInfo.AlertThreshold[c]) {
                                if (productInfo.AlertControl[c].HasFlag(ALERT_CONTROL.ENABLE_ALERT))
                                    attribute |= READING_ATTRIBUTES.ABOVEALERT;
                            }
                        } else if (value <= productInfo.AlertThreshold[c]) {
                            if (productInfo.AlertControl[c].HasFlag(ALERT_CONTROL.ENABLE_ALERT))
                                attribute |= READING_ATTRIBUTES.BELOWALERT;
                        }
                    }
                } else {
                    // Without a valid product key, the alert limits of the first configured sensor
                    // are used.
                    if (value >= productInfo.Sensors[0].UpperAlert)
                        attribute |= READING_ATTRIBUTES.ABOVEALERT;
                    if (value <= productInfo.Sensors[0].LowerAlert)
                        attribute |= READING_ATTRIBUTES.BELOWALERT;
                }

                // A value that rounds to an alert threshold without having raised that alert is
                // moved 0.06 inside it, e.g. UpperAlert 30.0 and value 29.96 (rounds to 30.0,
                // below 30) becomes 29.94, so a shown value of 30.0 always carries the alert.
                if (Math.Round(value, 1) == productInfo.Sensors[0].UpperAlert && (!attribute.HasFlag(READING_ATTRIBUTES.ABOVEALERT)))
                    value = productInfo.Sensors[0].UpperAlert - 0.06;
                if (Math.Round(value, 1) == productInfo.Sensors[0].LowerAlert && (!attribute.HasFlag(READING_ATTRIBUTES.BELOWALERT)))
                    value = productInfo.Sensors[0].LowerAlert + 0.06;

                // These mirror the clamp above: a count pushed to UpperLimitADC + 1 sets
                // BELOWLIMIT and one pushed to LowerLimitADC - 1 sets ABOVELIMIT.
                if (readingVal > CalibrationSets[0].UpperLimitADC)
                    attribute |= READING_ATTRIBUTES.BELOWLIMIT;
                if (readingVal < CalibrationSets[0].LowerLimitADC)
                    attribute |= READING_ATTRIBUTES.ABOVELIMIT;
            }
            pair.Reading.Add(value);
            pair.ReadingAttributes.Add(attribute);
            return pair;
        }

        /// <summary>
        /// Builds the sensor for CalibrationSets[index] and makes it the only entry in
        /// productInfo.Sensors. Alert delays, calibration date and install key are read from
        /// RawData at offsets given by the profile.
        /// </summary>
        internal virtual void ConfigureSensor(FirmwareProfile structSensor, ref ProductInfo productInfo, int index) {
            ProductSensor sensor = new ProductSensor();
            sensor.DeviceType = CalibrationSets[index].SensorType;
            sensor.Identifier = Convert.ToUInt16(index);
            sensor.NumDecimalPoints = 2;
            sensor.ConsecutiveAlertDelay = RawData[Convert.ToInt32(structSensor.ConsecAlertDelay[0])];
            sensor.NonConsecutiveAlertDelay = RawData[Convert.ToInt32(structSensor.NonConsAlertDelay[0])];
            sensor.MaxConsecAlertDelay = 255;
            sensor.MaxNonConsecAlertDelay = 255;
            sensor.MeasurementUnits = SENSOR_SCALE.CELSIUS;
            // Rated limits come from the device's temperature limits and are expressed in Celsius,
            // the units fixed just above.
            sensor.UpperRated = SensorMath.ConvertTemperature((int)(UpperTempLimit), SENSOR_SCALE.CELSIUS, sensor.MeasurementUnits, sensor.NumDecimalPoints);
            sensor.LowerRated = SensorMath.ConvertTemperature((int)(LowerTempLimit), SENSOR_SCALE.CELSIUS, sensor.MeasurementUnits, sensor.NumDecimalPoints);

            // The limit scale is chosen from the first calibration set's conversion table: with no
            // entries the stored limits are read as Fahrenheit, otherwise as Celsius; both are
            // converted into the sensor's Celsius units.
            if (CalibrationSets[0].Conversions.NumberEntries == 0) {
                sensor.UpperLimit = SensorMath.ConvertTemperature(CalibrationSets[index].UpperLimit, SENSOR_SCALE.FAHRENHEIT, sensor.MeasurementUnits, sensor.NumDecimalPoints);
                sensor.LowerLimit = SensorMath.ConvertTemperature(CalibrationSets[index].LowerLimit, SENSOR_SCALE.FAHRENHEIT, sensor.MeasurementUnits, sensor.NumDecimalPoints);
            } else {
                sensor.UpperLimit = SensorMath.ConvertTemperature(CalibrationSets[index].UpperLimit, SENSOR_SCALE.CELSIUS, sensor.MeasurementUnits, sensor.NumDecimalPoints);
                sensor.LowerLimit = SensorMath.ConvertTemperature(CalibrationSets[index].LowerLimit, SENSOR_SCALE.CELSIUS, sensor.MeasurementUnits, sensor.NumDecimalPoints);
            }

            // The defaults set above come before UpdateSensor and ReadSensor, which both receive
            // the sensor by reference.
            UpdateSensor(ref sensor);
            ReadSensor(structSensor, ref sensor);


            byte[] calDate = GetByteRange(structSensor.CalDate[0], structSensor.CalDate[1], RawData);
            sensor.CalibratedOn = DecodeDate(ByteConverter.BytesToUInt32(calDate));

            // The OEM number selects a 4-byte entry in the key table, and the key is that entry's
            // second byte, e.g. CalInstallKey offset 0x100 and OEM 2 read the key from 0x109.
            byte oem = ByteConverter.ReverseByte(RawData[System.Convert.ToInt32(structSensor.Oem[0])])[1];
            UInt16 offset = System.Convert.ToUInt16((structSensor.CalInstallKey[0] + (oem * 4)));
            sensor.CalInstallKey = RawData[offset + 1];

            productInfo.Sensors.Clear();
            productInfo.Sensors.Add(sensor);
        }

        /// <summary>
        /// Rebuilds CalibrationSets and returns false for an unsupported sensor type; sets added
        /// before that point remain in the list.
        /// </summary>
        internal virtual bool BuildConverters(FirmwareProfile structSensor) {
            CalibrationSets.Clear();
            byte sensorType;

            // HAXO8 always yields a temperature set followed by a humidity set; the low three bits
            // of the config byte give the sensor type.
            if (DeviceID == DEVICE_TYPE.HAXO8) {
                sensorType = (byte)(RawData[Convert.ToInt32(structSensor.Sensor_config[0])] & 0x07);
                // Revision 1 and later accept types 0-1 and require bits 3-5 of the config byte to
                // be at most 1; revision 0 accepts only type 0.
                if (RevisionMajor > 0) {
                    CalibrationSets.Add(new TemperatureCalibration());
                    CalibrationSets.Add(new HumidityCalibration(structSensor, RawData));
                    if (((RawData[Convert.ToInt32(structSensor.Sensor_config[0])] >> 3) & 0x07) > 0x01)
                        return false;

                    if (sensorType > 1)
                        return false;
                } else {
                    CalibrationSets.Add(new TemperatureCalibration2());
                    CalibrationSets.Add(new HumiditySensorCalibration(structSensor, RawData));
                    if (sensorType > 0)
                        return false;
                }
                return true;
            }

            // The override byte replaces the type whenever its offset is non-zero; firmware 1
            // below revision 3 always gets a SensorEntry whatever the type.
            sensorType = ByteConverter.ReverseByte(RawData[Convert.ToInt32(structSensor.Sensor0_type[0])])[0];
            if (structSensor.Sensor0_type_override[0] > 0)
                sensorType = RawData[Convert.ToInt32(structSensor.Sensor0_type_override[0])];

            if ((sensorType == 0) || ((FirmwareVersion == 1) && (RevisionMajor < 3))) {
                CalibrationSets.Add(new SensorEntry());
            } else if (sensorType == 0x01) {
                CalibrationSets.Add(new LinearConverter());
            } else if (sensorType == 0x02) {
                CalibrationSets.Add(new ThermistorCalibration());
            } else if (sensorType == 0x03) {
                CalibrationSets.Add(new TemperatureCalibration());
            } else if (sensorType == 0x04) {
                CalibrationSets.Add(new HumidityCalibration(structSensor, RawData));
            } else {
                return false;
            }

            if (FirmwareVersion == 12) {
                UInt32 firstBetaByte = RawData[Convert.ToInt32(structSensor.First_beta_byte[0])];
                UInt32 lastBetaByte = RawData[Convert.ToInt32(structSensor.Last_beta_byte[0])];
                // The second channel is decoded only when either beta byte is neither 0 nor 0xFF;
                // otherwise a humidity set is added and CalibrationPending changes how
                // GetSensorReading converts.
                if ((firstBetaByte > 0 && firstBetaByte < 0xFF) || (lastBetaByte > 0 && lastBetaByte < 0xFF)) {
                    sensorType = RawData[Convert.ToInt32(structSensor.Sensor1_type[0])];
                    if (sensorType == 0) {
                        CalibrationSets.Add(new SensorEntry());
                    } else if (sensorType == 0x01) {
                        CalibrationSets.Add(new LinearConverter());
                    } else if (sensorType == 0x02) {
                        CalibrationSets.Add(new ThermistorCalibration());
                    } else if (sensorType == 0x03) {
                        CalibrationSets.Add(new TemperatureCalibration());
                    } else if (sensorType == 0x04) {
                        CalibrationSets.Add(new HumidityCalibration(structSensor, RawData));
                    } else {
                        return false;
                    }
                } else {
                    CalibrationSets.Add(new HumidityCalibration(structSensor, RawData));
                    CalibrationPending = true;
                }
            }

            return true;
        }

        /// <summary>
        /// Does nothing unless RawData covers MemorySize bytes. Each block is 256 bytes, a count
        /// above 15 is treated as 0, and the secondary region ends the image with the primary
        /// region just before it, e.g. MemorySize 8192 with 4 and 2 blocks gives primary at 6656
        /// (1024 bytes) and secondary at 7680 (512 bytes).
        /// </summary>
        protected void AllocateMemoryBlocks(FirmwareProfile structSensor) {
            if (RawData.Count < MemorySize)
                return;

            PrimaryMemory.BlockCount = System.Convert.ToUInt16(RawData[Convert.ToInt32(structSensor.num_log_blocks[0])]);
            SecondaryMemory.BlockCount = System.Convert.ToUInt16(RawData[Convert.ToInt32(structSensor.num_sys_blocks[0])]);

            if (PrimaryMemory.BlockCount > 0x0F)
                PrimaryMemory.BlockCount = 0;
            if (SecondaryMemory.BlockCount > 0x0F) 
                SecondaryMemory.BlockCount = 0;

            // MemoryAllocated is only ever set true here, never reset.
            if (PrimaryMemory.BlockCount > 0)
                PrimaryMemory.MemoryAllocated = true;

            if (SecondaryMemory.BlockCount > 0)
                SecondaryMemory.MemoryAllocated = true;

            Int32 logBlockSize = Convert.ToInt32(256 * PrimaryMemory.BlockCount);
            Int32 sysBlockSize = Convert.ToInt32(256 * SecondaryMemory.BlockCount);

            PrimaryMemory.ByteData = RawData.GetRange(Convert.ToInt32(MemorySize - logBlockSize - sysBlockSize), logBlockSize);
            SecondaryMemory.ByteData = RawData.GetRange(Convert.ToInt32(MemorySize - sysBlockSize), sysBlockSize);
        }

        /// <summary>
        /// True when the configured log buffer is smaller than the space ComputeAvailableSpace
        /// reports for this profile.
        /// </summary>
        internal virtual bool IsBufferTooSmall(FirmwareProfile structSensor) {
            if (LogBufferSize < ComputeAvailableSpace(structSensor))
                return true;
            return false;
        }

        /// <summary>
        /// Returns true when the device is Connected or Locked, when a non-zero StartPointer has
        /// not been passed by WritePointer, or when both pointers are zero while Busy or Error is
        /// set; each else binds to the nearest if.
        /// </summary>
        protected virtual bool ShouldLogReading(FirmwareProfile structSensor, ProductInfo productInfo) {
            bool error = false;

            if (!((LTStatus.HasFlag(StatusFlags.Connected)) | (LTStatus.HasFlag(StatusFlags.Locked))))
                if (StartPointer > 0 && WritePointer <= StartPointer)
                    error = true;
                else if (WritePointer == StartPointer)
                    error = ((LTStatus.HasFlag(StatusFlags.Busy)) | (LTStatus.HasFlag(StatusFlags.Error)));
                else
                    error = false;
            else
                error = true;

            // Also returns true when WritePointer is 1, fewer readings than configured have been
            // written, and the device is Busy or not Ready, provided StartPointer is non-zero or
            // more than one reading remains with differing first and last times.
            if ((!error) && (WritePointer == 1) && ReadingsWritten < productInfo.NumReadingsConfig)
                if ((LTStatus.HasFlag(StatusFlags.Busy)) | !(LTStatus.HasFlag(StatusFlags.Ready)))
                    if (StartPointer > 0 || (productInfo.NumReadingsConfig - ReadingsWritten > 1 && productInfo.FirstReading != productInfo.LastReading))
                        error = true;

            return error;
        }

        /// <summary>
        /// A fixed limit of 128; subclasses may override it.
        /// </summary>
        internal virtual UInt16 GetSampleLimit() {
            return (UInt16)0x0080;
        }

    }
}
