/*
 * Turns raw memory read from a combined temperature and humidity logger into readings and sensor
 * descriptions, and supplies default settings for this logger model. The overrides here are used
 * in turn: LoadCalibrationTable checks that the device matches, GetMemorySize works out how many
 * bytes to download from the log pointers, GetSensorReading decodes each four-byte record into a
 * temperature value and a humidity value with event and alert flags, and ConfigureSensor or
 * LoadProductInfo fill ProductInfo.Sensors. The methods share the inherited RawData,
 * ExtendedRawData, CalibrationSets and log pointers, so these must be loaded before readings are
 * decoded or sensors configured.
 */
using System;
using System.Windows.Forms;
using DraveFen.SDK.DraveFenIO;
using FTD2XX_NET;



namespace Devices
{
    #region Logger TAG Types to simplify each type

    /// <summary>
    /// Two-channel logger where channel 0 is temperature and channel 1 is relative humidity; each
    /// channel has its own CalibrationSets entry, alert arrays and ProductSensor, always in that
    /// order.
    /// </summary>
    class TemperatureHumidityLogger : AlertSettingsMapper    {
        
        /// <summary>
        /// Constructor for the temperature / humidity logger object
        /// </summary>
        public TemperatureHumidityLogger()
        {
        }

        /// <summary>
        /// Check if logger is a given type
        /// </summary>
        /// <returns>True if logger is this type</returns>
        protected override bool SupportsBulkRead()
        {
            // Always reports bulk read support for this logger, with no check of the device.
            return true;
        }

        /// <summary>
        /// Determine if this logger can be controlled by this object
        /// </summary>
        /// <param name="USBHandle">Details of logger and device driver</param>
        /// <param name="expectedMemorySize">Expected memory size of logger</param>
        /// <returns>True if logger can be controlled</returns>
        protected override bool LoadCalibrationTable(FirmwareProfile USBHandle, int expectedMemorySize)
        {
            // Check expected memory size first
            bool bMatch = ReadCorrectionItems(USBHandle, 0, expectedMemorySize);
            // The second check runs only when the memory-size check passed, so a false result from
            // either call rejects the device.
            if (bMatch == true)
            {
                // check second signature
                bMatch = ReadCorrectionItems(USBHandle, 0, 1);
            }

            // True only when both ReadCorrectionItems calls returned true.
            return bMatch;
        }


        /// <summary>
        /// Determine buffer size in bytes for this logger.
        /// </summary>
        /// <param name="USBHandle">Handle and details of logger</param>
        /// <param name="tempTag">Details of logger</param>
        /// <returns>Buffer size</returns>
        protected override uint GetMemorySize(FirmwareProfile USBHandle,
                                                                    ProductInfo tempTag)
        {
            // Large raw buffers go through ReadConfigFromMemory. Otherwise the write pointer, end
            // index and start pointer come from a DeviceStatus parsed from HeaderBytes. The size
            // formula below relies on WritePointer being current.
            if (RawData.Count > 1296)
            {
                ReadConfigFromMemory(USBHandle);
            }
            else
            {
                DeviceStatus cCache = new DeviceStatus(HeaderBytes);
                WritePointer = cCache.LogBufPtr;
                EndIndex = cCache.LogBufSize;
                StartPointer = cCache.LogStartPos;
            }
            
            // When ShouldLogReading is true, the full memory size is returned and the calculation
            // below is skipped.
            if (ShouldLogReading(USBHandle, tempTag) == true)

                return MemorySize;

            // The size is derived from WritePointer and TestSignature[1], so TestSignature[1] must
            // be non-zero and at most 128. A value above 128 makes (256 - s) / s zero, which
            // throws DivideByZeroException. With WritePointer = 100 and s = 4, the result is 400 +
            // (100 / 63) * 4 + 8 = 412.
            uint newMemSize = WritePointer
                * USBHandle.TestSignature[1]
                + WritePointer / ((256 - USBHandle.TestSignature[1]) / USBHandle.TestSignature[1])
                * USBHandle.TestSignature[1] +
                USBHandle.TestSignature[1] * 2;

            // make it at least one page (256)
            if (newMemSize < 256) newMemSize = 256;
            // Rounds up to the next 256-byte page and adds 8 bytes. Using the 412 from the example
            // above: 412 % 256 = 156, 412 + 100 = 512, plus 8 gives 520.
            newMemSize = newMemSize + (256 - newMemSize % 256) + 8;

            // The result never exceeds the logger's full MemorySize.
            if (newMemSize > MemorySize) newMemSize = MemorySize;
            return newMemSize;
        }


        /// <summary>
        /// Calcualte a sensor reading for this logger
        /// </summary>
        /// <param name="bufferOffset">Offset of the reading in the logger data</param>
        /// <param name="attributes">Detrmine if this is a buffer reading</param>
        /// <param name="tempTag">Product details and alarm settings</param>
        /// <param name="returnTemp">Raw value to use instead of the logger data, 0 to read the logger data</param>
        /// <returns>Gives products reading</returns>
        internal override SensorReading GetSensorReading(uint bufferOffset, READING_ATTRIBUTES attributes, ref ProductInfo tempTag, ushort returnTemp = 0)
        {
            // Fills three parallel lists (UsricRaw, Reading, ReadingAttributes), where the same
            // index describes one value. For a normal record, index 0 is temperature and index 1
            // is humidity.
            SensorReading reading = new SensorReading();
            READING_ATTRIBUTES attributes1 = attributes;
            ushort usric1;
            ushort usric2, status;
            double returnReading = 0;
            double rhReading = 0;
            // Read once, so both channels use the same calibration mode for this record.
            bool useMode2 = CalibrationPending;

            // A zero returnTemp means the record is decoded from ExtendedRawData at bufferOffset.
            // Any other value is used as the raw word for both channels, and the reading is
            // stamped with the current UTC time.
            if (returnTemp == 0)
            {
                reading.TimeStamp = tempTag.LastReading;
                // Temperature word is the second 16-bit value of the record, at bufferOffset + 2.
                usric1 = Convert.ToUInt16(ByteConverter.ToUInt16(ByteConverter.Decode(GetByteRange(bufferOffset + 2, 2, ExtendedRawData))));
                // Humidity word, which also carries the event bits, is the first 16-bit value at
                // bufferOffset.
                usric2 = Convert.ToUInt16(ByteConverter.ToUInt16(ByteConverter.Decode(GetByteRange(bufferOffset, 2, ExtendedRawData))));

            }
            else
            {
                reading.TimeStamp = DateTime.UtcNow;
                usric1 = returnTemp;
                usric2 = returnTemp;
                // Brings the supplied value into the 12-bit humidity range by repeated
                // subtraction. For example, 5000 becomes 906, while 8188 stops at 4094 because the
                // loop only continues while the value is above 4094.
                while (usric2 > 4094)
                    usric2 = (ushort)(usric2 - 4094);

                if (usric2 == 0) usric2 = 1;
                reading.Comment = usric1.ToString() + ResourceStrings.GetString(470) + usric2.ToString();
            }

            // Words that are all ones or zero carry no event bits. Otherwise the top four bits of
            // the humidity word each add one event attribute.
            if (usric2 != 65535 && usric2 != 0)
            {
                if ((usric2 & 0x8000)>0) // new min/max alert
                    attributes1 |= READING_ATTRIBUTES.EVENT_MARKED;
                if ((usric2 & 0x4000) > 0) // usb download alert
                    attributes1 |= READING_ATTRIBUTES.EVENT_DOWNLOAD;
                if ((usric2 & 0x2000) > 0) // pause alert
                    attributes1 |= READING_ATTRIBUTES.EVENT_PAUSED;
                if ((usric2 & 0x1000) > 0) // min/max cleared
                    attributes1 |= READING_ATTRIBUTES.EVENT_MINMAX_CLEAR;
            }

            // attributes1 already contains attributes, so attr1 and attr2 start equal. Each is
            // then changed separately for its own channel.
            READING_ATTRIBUTES attr1 = attributes | attributes1;
            READING_ATTRIBUTES attr2 = attributes | attributes1;

            // A low 12 bits of 0xFFE marks a header record. It adds two NaN entries flagged
            // INVALID and EVENT_USB_PAUSED, with bits 0x80 and 0x4000 cleared. Execution continues
            // afterwards, so a header yields four entries, and attr1 keeps these flags for the
            // temperature entry below.
            if ((usric2 & 0xfff) == 0xffe) // header bit
            {
                returnReading = double.NaN;

                attr1 = attr1 | READING_ATTRIBUTES.EVENT_USB_PAUSED | READING_ATTRIBUTES.INVALID;
                attr1 = (READING_ATTRIBUTES)((int)attr1 & ~(0x80));
                attr1 = (READING_ATTRIBUTES)((int)attr1 & ~0x4000);

                reading.UsricRaw.Add(usric1 & (0x3FFF));
                reading.Reading.Add(returnReading);
                reading.ReadingAttributes.Add(attr1);

                reading.UsricRaw.Add(usric2 & (0x0FFF));
                reading.Reading.Add(returnReading);
                reading.ReadingAttributes.Add(attr1);
                
            }

            // Temperature ADC value is the low 14 bits of its word. It is clamped into the
            // calibration set's ADC window before conversion, so calibration never sees an
            // out-of-range value.
            status = Convert.ToUInt16((usric1 & (0x3FFF)));

            if (status > (CalibrationSets[0].UpperLimitADC))
                status = CalibrationSets[0].UpperLimitADC;

            if (status < (CalibrationSets[0].LowerLimitADC))
                status = CalibrationSets[0].LowerLimitADC;

            // Mode 2 uses CalibratePointMode2 on the selected display scale. Otherwise
            // CalibratePoint is called with false.
            if (useMode2)
                returnReading = CalibrationSets[0].CalibratePointMode2(status, SelectedScale);
            else
                returnReading = CalibrationSets[0].CalibratePoint(status, SelectedScale, false);

            // Tested after clamping, so only a clamped value above 16382 or equal to zero makes
            // the temperature INVALID and NaN. Alert checks then run only for values decoded from
            // logger data.
            if (status > 16382 || status == 0)
            {
                attr1 = attr1 | READING_ATTRIBUTES.INVALID;
                returnReading = double.NaN;
            }
            else if (returnTemp == 0)
            {
                // Each enabled alert slot is tested. Slots with UPPER_ALARM flag ABOVEALERT at or
                // above their threshold, and all other slots flag BELOWALERT at or below it, so
                // LoadProductInfo's second slot without UPPER_ALARM acts as a low alarm.
                for (int i = 0; i < tempTag.AlertControl.Length; i++)
                {
                    if (tempTag.AlertControl[i].HasFlag(ALERT_CONTROL.UPPER_ALARM))
                    { 
                    // if it is a high side limit trigger
                        if (returnReading >= tempTag.AlertThreshold[i])
                            if  (tempTag.AlertControl[i].HasFlag(ALERT_CONTROL.ENABLE_ALERT))
                            {
                                // Bits are only added, so several slots can flag the same reading.
                                attr1 = attr1 | READING_ATTRIBUTES.ABOVEALERT;
                            }
                        
                    }
                    else
                    {
                        // Equality counts as an alert here, as it does on the high side.
                        if (returnReading <= tempTag.AlertThreshold[i])
                            if (tempTag.AlertControl[i].HasFlag(ALERT_CONTROL.ENABLE_ALERT))
                        {
                            attr1 = attr1 | READING_ATTRIBUTES.BELOWALERT;
                        }
                    }
                }

            }

            // Raw entry for temperature is CalibratePoint with true, rounded to an integer, stored
            // even when the reading itself is NaN.
            reading.UsricRaw.Add((int)Math.Round(CalibrationSets[0].CalibratePoint(status, SelectedScale, true)));
            reading.Reading.Add(returnReading);
            reading.ReadingAttributes.Add(attr1);
            // Humidity ADC value is the low 12 bits of its word, clamped to the second calibration
            // set's ADC window.
            status = Convert.ToUInt16(usric2 & (0x0FFF));

            if (status > (CalibrationSets[1].UpperLimitADC))
                status = CalibrationSets[1].UpperLimitADC;

            if (status < (CalibrationSets[1].LowerLimitADC))
                status = CalibrationSets[1].LowerLimitADC;


            // In mode 2 the temperature result is passed in as well, which can be NaN when the
            // temperature was invalid.
            if (useMode2)
                rhReading = CalibrationSets[1].CalibratePointMode2(status, SENSOR_SCALE.HUMIDITY, returnReading);
            else
                rhReading = CalibrationSets[1].CalibratePoint(status, SENSOR_SCALE.HUMIDITY, false);


            // Calibrated humidity is limited to 0–100. NaN fails both comparisons and passes
            // through unchanged.
            if (rhReading > 100.0)
                rhReading = 100.0;
            if (rhReading < 0)
                rhReading = 0.0;

            // After clamping, a value above 4094 or equal to zero makes humidity INVALID and NaN.
            // The new attributes are built from attr1, so they include any temperature flags.
            if (status > 4094 || status == 0)
            {
                attr2 = attr1 | READING_ATTRIBUTES.INVALID;
                rhReading = double.NaN;
            }
            else if (returnTemp == 0)
            {
                // Same threshold rules as the temperature loop, using the second set of alert
                // arrays.
                for (int i = 0; i < tempTag.AlertControl2.Length; i++)
                {
                    if (tempTag.AlertControl2[i].HasFlag(ALERT_CONTROL.UPPER_ALARM))
                    {
                        // if it is a high side limit trigger
                        if (rhReading >= tempTag.AlertThreshold2[i])
                            if (tempTag.AlertControl2[i].HasFlag(ALERT_CONTROL.ENABLE_ALERT))
                            {
                                attr2 = attr2 | READING_ATTRIBUTES.ABOVEALERT;
                            }

                    }
                    else
                    {
                        if (rhReading <= tempTag.AlertThreshold2[i])
                            if (tempTag.AlertControl2[i].HasFlag(ALERT_CONTROL.ENABLE_ALERT))
                            {
                                attr2 = attr2 | READING_ATTRIBUTES.BELOWALERT;
                            }
                    }
                }
            }

            // In mode 2 the raw entry is the mode-2 result multiplied by 80 and rounded. Otherwise
            // CalibratePoint with true on SelectedScale is used.
            if (useMode2)
                reading.UsricRaw.Add((int)Math.Round(CalibrationSets[1].CalibratePointMode2(status, SENSOR_SCALE.HUMIDITY, returnReading)*80.0));
            else
                reading.UsricRaw.Add((int)Math.Round(CalibrationSets[1].CalibratePoint(status, SelectedScale, true)));
            reading.Reading.Add(rhReading);
            reading.ReadingAttributes.Add(attr2);

            return reading;
        }

        /// <summary>
        /// Fill in the sensor details for this logger
        /// </summary>
        /// <param name="USBHandle">Logger handle</param>
        /// <param name="tempTag">Product details</param>
        /// <param name="channel">Channel whose limits are used for the temperature sensor</param>
        internal override void ConfigureSensor(FirmwareProfile USBHandle, ref ProductInfo tempTag, int channel)
        {
            // Temperature
            ProductSensor productSensor = new ProductSensor();
            // Sensor type comes from CalibrationSets[0], while the operating limits below come
            // from the channel argument.
            productSensor.DeviceType        = this.CalibrationSets[0].SensorType;
            productSensor.Identifier        = 0;
            productSensor.NumDecimalPoints  = 2;
            productSensor.MeasurementUnits  = SENSOR_SCALE.CELSIUS;
            // Rated range converts the logger's fixed temperature limits from Celsius to Celsius
            // at 2 decimals, so only the rounding changes.
            productSensor.UpperRated        = SensorMath.ConvertTemperature((int)UpperTempLimit, SENSOR_SCALE.CELSIUS, productSensor.MeasurementUnits, productSensor.NumDecimalPoints);
            productSensor.LowerRated        = SensorMath.ConvertTemperature((int)LowerTempLimit, SENSOR_SCALE.CELSIUS, productSensor.MeasurementUnits, productSensor.NumDecimalPoints);
            productSensor.UpperLimit        = SensorMath.ConvertTemperature(CalibrationSets[channel].UpperLimit, SENSOR_SCALE.CELSIUS, productSensor.MeasurementUnits, productSensor.NumDecimalPoints);
            productSensor.LowerLimit        = SensorMath.ConvertTemperature(CalibrationSets[channel].LowerLimit, SENSOR_SCALE.CELSIUS, productSensor.MeasurementUnits, productSensor.NumDecimalPoints);

            // Six alert words are read from RawData at the offset and length pairs held in
            // USBHandle. Each word is cast to short, so 0xFFFF is stored as -1.
            USricRawAlerts = new int[6];
            USricRawAlerts[0] = (short)ByteConverter.ToUInt16(ByteConverter.Decode(GetByteRange(USBHandle.UpperCurrentAlert[0],
                USBHandle.UpperCurrentAlert[1], RawData)));
            USricRawAlerts[1] = (short)ByteConverter.ToUInt16(ByteConverter.Decode(GetByteRange(USBHandle.LowerCurrentAlert[0],
                USBHandle.LowerCurrentAlert[1], RawData)));
            USricRawAlerts[2] = (short)ByteConverter.ToUInt16(ByteConverter.Decode(GetByteRange(USBHandle.UpperMinMaxLimit[0],
                USBHandle.UpperMinMaxLimit[1], RawData)));
            USricRawAlerts[3] = (short)ByteConverter.ToUInt16(ByteConverter.Decode(GetByteRange(USBHandle.UpperNonConsecLimit[0],
                USBHandle.UpperNonConsecLimit[1], RawData)));
            USricRawAlerts[4] = (short)ByteConverter.ToUInt16(ByteConverter.Decode(GetByteRange(USBHandle.UpperConsecLimit[0],
                USBHandle.UpperConsecLimit[1], RawData)));
            USricRawAlerts[5] = (short)ByteConverter.ToUInt16(ByteConverter.Decode(GetByteRange(USBHandle.LowerConsecLimit[0],
                USBHandle.LowerConsecLimit[1], RawData)));

            // MaxReadings is truncated to 16 bits. For example, 70000 becomes 4464.
            productSensor.MaxConsecAlertDelay       = (ushort)tempTag.MaxReadings;
            productSensor.MaxNonConsecAlertDelay    = (ushort)tempTag.MaxReadings;

            UpdateSensor(ref productSensor);

            // Applied after UpdateSensor, so the ALERT_CLEAR flag is set on the sensor that is
            // stored.
            if (tempTag.DAControl.HasFlag(DACONTROL_FLAGS.MASTER_ALARM_CLEAR))
                productSensor.SensorFlags |= SENSOR_FLAGS.ALERT_CLEAR;

            // Temperature uses the legacy alert mapping, while humidity below uses
            // ApplyAlternateAlerts.
            ApplyLegacyAlerts(USBHandle, ref productSensor, tempTag);

            byte[] caldatebytes = GetByteRange(USBHandle.HexSensorCalData[0],
                USBHandle.HexSensorCalData[1], RawData);
            // Calibration date is a 16-bit value at the offset and length in HexSensorCalData.
            productSensor.CalibratedOn = DecodeDate(ByteConverter.ToUInt16(caldatebytes));
            // Install key is the single RawData byte at the offset held in KeyInstance[0].
            productSensor.CalInstallKey = RawData[Convert.ToInt32(USBHandle.KeyInstance[0])];



            // Clearing first and adding temperature before humidity keeps list positions equal to
            // the Identifier values.
            tempTag.Sensors.Clear();
            tempTag.Sensors.Add(productSensor);

            // Humidity
            ProductSensor productSensor1 = new ProductSensor();
            // Humidity is rated 0–100, and its limits come unconverted from the second calibration
            // set.
            productSensor1.DeviceType           = this.CalibrationSets[1].SensorType;
            productSensor1.Identifier           = 1;
            productSensor1.NumDecimalPoints     = 2;
            productSensor1.MeasurementUnits     = SENSOR_SCALE.HUMIDITY;
            productSensor1.UpperRated           = 100;
            productSensor1.LowerRated           = 0;
            productSensor1.UpperLimit           = this.CalibrationSets[1].UpperLimit;
            productSensor1.LowerLimit           = this.CalibrationSets[1].LowerLimit;

            // Same decoding as the temperature alert words, using the _2 offset pairs.
            USricRawAlerts2 = new int[6];
            USricRawAlerts2[0] = (short)ByteConverter.ToUInt16(ByteConverter.Decode(GetByteRange(USBHandle.UpperCurrentAlert_2[0],
                USBHandle.UpperCurrentAlert_2[1], RawData)));
            USricRawAlerts2[1] = (short)ByteConverter.ToUInt16(ByteConverter.Decode(GetByteRange(USBHandle.LowerCurrentAlert_2[0],
                USBHandle.LowerCurrentAlert_2[1], RawData)));
            USricRawAlerts2[2] = (short)ByteConverter.ToUInt16(ByteConverter.Decode(GetByteRange(USBHandle.UpperMinMaxLimit_2[0],
                USBHandle.UpperMinMaxLimit_2[1], RawData)));
            USricRawAlerts2[3] = (short)ByteConverter.ToUInt16(ByteConverter.Decode(GetByteRange(USBHandle.UpperNonConsecLimit_2[0],
                USBHandle.UpperNonConsecLimit_2[1], RawData)));
            USricRawAlerts2[4] = (short)ByteConverter.ToUInt16(ByteConverter.Decode(GetByteRange(USBHandle.UpperConsecLimit_2[0],
                USBHandle.UpperConsecLimit_2[1], RawData)));
            USricRawAlerts2[5] = (short)ByteConverter.ToUInt16(ByteConverter.Decode(GetByteRange(USBHandle.LowerConsecLimit_2[0],
                USBHandle.LowerConsecLimit_2[1], RawData)));

            productSensor1.MaxConsecAlertDelay      = (ushort)tempTag.MaxReadings;
            productSensor1.MaxNonConsecAlertDelay   = (ushort)tempTag.MaxReadings;

            // Same order as for temperature: UpdateSensor, then the master clear flag, then the
            // alert mapping.
            UpdateSensor(ref productSensor1);

            if (tempTag.DAControl.HasFlag(DACONTROL_FLAGS.MASTER_ALARM_CLEAR))
                productSensor1.SensorFlags |= SENSOR_FLAGS.ALERT_CLEAR;

            ApplyAlternateAlerts(USBHandle, ref productSensor1, tempTag);
            
            caldatebytes = GetByteRange(USBHandle.HexSensorCalData_2[0], USBHandle.HexSensorCalData_2[1], RawData);
            productSensor1.CalibratedOn          = DecodeDate(ByteConverter.ToUInt16(caldatebytes));
            // Install key for humidity is the RawData byte at KeyInstance2[0].
            productSensor1.CalInstallKey        = RawData[Convert.ToInt32(USBHandle.KeyInstance2[0])];

            tempTag.Sensors.Add(productSensor1);
        }

        /// <summary>
        /// Helper function to log temp / rH RH
        /// 
        /// Use for create new RH tags
        /// </summary>
        /// <param name="tempTagObj">The product settings for this tag</param>
        protected override void LoadProductInfo(ref ProductInfo tempTagObj)
        {
            // for RH create a demo tag
            RevisionMajor = 2;

          
            // Builds default settings when no device data is used: a temperature sensor and a
            // humidity sensor, plus tag limits.
            ProductSensor productSensor = new ProductSensor();

            productSensor.DeviceType            = SENSOR_TYPE.TEMPERATURE;
            productSensor.Identifier            = 0;
            productSensor.NumDecimalPoints      = 2;
            productSensor.MaxConsecAlertDelay   = 255;
            productSensor.MaxNonConsecAlertDelay= 255;
            productSensor.MeasurementUnits      = SENSOR_SCALE.CELSIUS;
            productSensor.UpperRated            = (int)UpperTempLimit;
            productSensor.LowerRated            = (int)LowerTempLimit;
            productSensor.UpperLimit            = (int)UpperTempLimit;
            productSensor.LowerLimit            = (int)LowerTempLimit;
            productSensor.SensorFlags           = SENSOR_FLAGS.ACTIVE | SENSOR_FLAGS.CAN_ALERT | SENSOR_FLAGS.CAN_CLEAR_ALERT;
            // Default temperature alerts of 60 and -20 match AlertThreshold[0] and [1] set below.
            productSensor.UpperAlert            = 60;
            productSensor.LowerAlert            = -20;

            tempTagObj.Sensors.Clear();
            tempTagObj.Sensors.Add(productSensor);

            ProductSensor productSensor1 = new ProductSensor();

            productSensor1.DeviceType            = SENSOR_TYPE.HUMIDITY;
            productSensor1.Identifier             = 1;
            productSensor1.NumDecimalPoints      = 1;
            productSensor1.MaxConsecAlertDelay   = 255;
            productSensor1.MaxNonConsecAlertDelay= 255;
            productSensor1.MeasurementUnits      = SENSOR_SCALE.HUMIDITY;
            productSensor1.UpperRated            = 100;
            productSensor1.LowerRated            = 0;
            productSensor1.UpperLimit            = 100;
            productSensor1.LowerLimit            = 0;
            productSensor1.SensorFlags           = SENSOR_FLAGS.ACTIVE | SENSOR_FLAGS.CAN_ALERT | SENSOR_FLAGS.CAN_CLEAR_ALERT;
            productSensor1.UpperAlert            = 100;
            productSensor1.LowerAlert            = 0;

            tempTagObj.Sensors.Add(productSensor1);

            // The second alert arrays are replaced with six zeroed slots each. The first arrays
            // are written into as they stand, so they must already hold at least two entries.
            tempTagObj.AlertControl2 = new ALERT_CONTROL[6];        //FIXED_TAG_ALERT_LEVELS * 3
            tempTagObj.AlertDelay2 = new ushort[6];
            tempTagObj.AlertThreshold2 = new double[6];

            tempTagObj.DeviceType     = DeviceID;
            tempTagObj.DeviceModel     = DeviceModel;
            tempTagObj.ProductID     = ProductName;

            tempTagObj.MaxChannelInfo = ChannelInfoBytes;
            tempTagObj.MaxUserInfo = UserInfoBytes;
            tempTagObj.MaxPassword  = PasswordBytes;
            tempTagObj.MaxDurationLimit = 255;
            tempTagObj.MaxStartDelay = 16777214;
            tempTagObj.MinLogInterval = MinLogInterval;
            tempTagObj.MaxLogInterval = MaxLogInterval;
            tempTagObj.MaxRecordDelay = MaxRecordDelay;
            // Leaves 63 readings of MaxBuffer unused.
            tempTagObj.MaxReadings    = (uint)MaxBuffer - 63;
            tempTagObj.NumReadingsConfig = 16000; 
            tempTagObj.MaxNumberSensors = 3;
            tempTagObj.Battery = 1000;        // default of 1000 mV
            tempTagObj.BatteryVoltage = 300;
            tempTagObj.DaysRemainLife = -1;            // unknown
            tempTagObj.LogInterval = 300000;        // 5 minutes
            tempTagObj.StartMethod = START_METHOD.BUTTON;
            tempTagObj.StartMethodSupported = START_METHOD.BUTTON | START_METHOD.DATE_TIME;
            tempTagObj.DeviceFlags = DEVICE_FLAGS.CAN_PASSWORD_DOWNLOAD;
            tempTagObj.ExtraFlags = EXTRA_FLAGS.FIXED_CELL;
        
            // Slot 0 is the high alarm at 60. Slot 1 keeps its existing control flags, and without
            // UPPER_ALARM it is checked as a low alarm at -20.
            tempTagObj.AlertControl[0] = ALERT_CONTROL.UPPER_ALARM;
            tempTagObj.AlertThreshold[0] = 60;

            tempTagObj.AlertThreshold[1] = -20;

            tempTagObj.PDFInfo = new PDFInfo();
            tempTagObj.PDFInfo.FileControl = USB_FILE_CONTROL.PDF;
            tempTagObj.PDFInfo.PDFExtraFlags = PDF_EXTRA_FLAGS.PDF_IS_CONFIG_TZ;

            // Called last, after every default above has been set on the tag.
            ApplyProductInfo(ref tempTagObj);
        }


    }
#endregion

}
