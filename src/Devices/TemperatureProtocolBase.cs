/*
 * Handles one temperature device on top of CalibrationReaderBase by translating between the
 * device's raw memory image and ProductInfo and ProductSensor objects. On the read side,
 * ReadSensor, UpdateSensor and ParseResponse decode alert levels and AlertControl bits into sensor
 * values and flags. On the write side, OnConfigure encodes the same fields in reverse, and
 * PrepareDevice writes one data-flags byte to the device channel. BuildStartCommand gathers the
 * bytes covered by the start checksum, and CanStart, GetDeviceData and BuildHandshake each derive
 * that checksum from it. FormatVersion and RevisionMajor choose layouts and scales throughout, and
 * SetChannelMode migrates stored data to another format version and refreshes the settings
 * checksum.
 */
namespace Devices
{
    using System;
    using System.Collections.Generic;
    using DraveFen.SDK.DraveFenIO;
    using AlertControlFlags = Devices.ControlFlags;

    /// <summary>
    /// Every read and write here addresses only sensor 0 and calibration set 0, even though
    /// LoadProductInfo reports a maximum of three sensors.
    /// </summary>
    internal abstract class TemperatureProtocolBase : CalibrationReaderBase
    {
        protected TemperatureProtocolBase() : base()
        {
        }

        protected sealed override void InitializeDefaults()
        {
            // Interval and delay limits are scaled by 1000, so the 16-bit maximum 0xffff gives
            // 65535000, which still fits in an int.
            base.MinLogInterval = 30 * 1000;
            base.MaxLogInterval = (0xffff * 1000);
            base.MaxRecordDelay = (0xffff * 1000);
            base.PasswordBytes = 6;
            base.UserInfoBytes = 38;
            base.ChannelInfoBytes = 10;

            // Only TRIX8 gets the smaller buffer; every other DeviceID falls through to 16288.
            if(base.DeviceID.Equals(DEVICE_TYPE.TRIX8))
            {
                base.MaxBuffer = 8096;
            }
            else
            {
                base.MaxBuffer = 16288;
            }
        }

        protected override bool SupportsBulkRead()
        {
            return false;
        }

        /// <summary>
        /// Collects the bytes that the start checksum covers: the log-info range followed by a
        /// start date/time range whose length depends on the first byte read at sStartDateTime.
        /// With bPasswordDownload set, the bytes come from PendingData instead of RawData.
        /// </summary>
        internal override List<byte> BuildStartCommand(FirmwareProfile pMemory, bool bPasswordDownload = false)
        {
            byte[] aryReal = ByteConverter.GetBytes(base.RawData[Convert.ToInt32(pMemory.sStartDateTime[0])]);
            byte bTemp = aryReal[1];

            // A value above 7 carries an extra 8 that marks recalibration, for example 0x0A sets
            // ReCalibrated and leaves 0x02. ReCalibrated is only ever set here, never cleared, so
            // every caller of this method can trigger it.
            if (aryReal[0] > (byte)0x07)
            {
                base.ReCalibrated = true;
                aryReal[0] = Convert.ToByte(aryReal[0] - 0x08);
            }

            List<byte> lstList = new List<byte>();

            lstList.AddRange(GetByteRange(pMemory.sLogInfo[0], pMemory.sLogInfo[1], bPasswordDownload ? base.PendingData : base.RawData));

            // A nonzero value takes everything from sStartDateTime through the end of the
            // start-offset field. Zero takes the date/time length plus 4 bytes per count in bTemp,
            // for example bTemp 3 adds 12 bytes.
            if (aryReal[0] > 0)
            {
                lstList.AddRange(GetByteRange(pMemory.sStartDateTime[0], (pMemory.sStartOffset[0] - pMemory.sStartDateTime[0] + pMemory.sStartOffset[1]), bPasswordDownload ? base.PendingData : base.RawData));
            }
            else
            {
                lstList.AddRange(GetByteRange(pMemory.sStartDateTime[0], Convert.ToUInt32(pMemory.sStartDateTime[1] + bTemp * 4), bPasswordDownload ? base.PendingData : base.RawData));
            }

            return lstList;
        }

        /// <summary>
        /// Recomputes the checksum over the current RawData and accepts the start only when both
        /// stored checksum bytes at iStartChecksum match the first two computed ones. A mismatch on
        /// either byte returns false.
        /// </summary>
        protected override bool CanStart(FirmwareProfile pMemory)
        {
            byte[] aryCheck = ByteConverter.GenerateCrc(BuildStartCommand(pMemory, false).ToArray());

            if (base.RawData[Convert.ToInt32(pMemory.iStartChecksum[0])].Equals(aryCheck[0]))
            {
                if (base.RawData[Convert.ToInt32(pMemory.iStartChecksum[0] + 1)].Equals(aryCheck[1]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the two stored checksum bytes followed by the freshly computed checksum, so a
        /// caller can compare the device's value with the expected one side by side.
        /// </summary>
        internal override List<byte> GetDeviceData(FirmwareProfile pMemory)
        {
            List<byte> lstTemp = new List<byte>(4) { base.RawData[Convert.ToInt32(pMemory.iStartChecksum[0])], base.RawData[Convert.ToInt32(pMemory.iStartChecksum[0] + 1)] };
            byte[] aryCheck = ByteConverter.GenerateCrc(BuildStartCommand(pMemory, false).ToArray());

            lstTemp.AddRange(aryCheck);
            return lstTemp;
        }

        protected override byte GetPadByte(FirmwareProfile pMemory)
        {
            return 0x00;
        }

        internal override bool IsStreaming()
        {
            return true;
        }

        /// <summary>
        /// Alert ADC words are copied raw into calibration set 0, while the alert temperature words
        /// are byte-swapped into signed values so that negative limits survive, for example a raw
        /// value of -200 becomes -20.0.
        /// </summary>
        internal override void ReadSensor(FirmwareProfile pMemory, ref ProductSensor pSensor)
        {
            Int16 usLowerAlert = 0;
            Int16 usUpperAlert = 0;

            base.CalibrationSets[0].LowerAlertADC = (ushort)ByteConverter.ToWord(GetByteRange(pMemory.sLowerAlert[0], pMemory.sLowerAlert[1], base.RawData));
            base.CalibrationSets[0].UpperAlertADC = (ushort)ByteConverter.ToWord(GetByteRange(pMemory.sUpperAlert[0], pMemory.sUpperAlert[1], base.RawData));
            usUpperAlert = ByteConverter.SwapToInt16(Convert.ToUInt16(ByteConverter.ToWord(GetByteRange(pMemory.sUpperAlertTemp[0], pMemory.sUpperAlertTemp[1], base.RawData))));
            usLowerAlert = ByteConverter.SwapToInt16(Convert.ToUInt16(ByteConverter.ToWord(GetByteRange(pMemory.sLowerAlertTemp[0], pMemory.sLowerAlertTemp[1], base.RawData))));

            // Format versions above 5 store hundredths of a degree Fahrenheit, for example 7700
            // becomes 77.00 F and then 25 C. Older formats store tenths, for example 250 becomes
            // 25.0, and those tenths are treated as Fahrenheit only when a password download is
            // flagged.
            if (base.FormatVersion > 5)
            {
                pSensor.UpperAlert = SensorMath.ConvertTemperature((double)usUpperAlert / 100, SENSOR_SCALE.FAHRENHEIT, SENSOR_SCALE.CELSIUS, 3);
                pSensor.LowerAlert = SensorMath.ConvertTemperature((double)usLowerAlert / 100, SENSOR_SCALE.FAHRENHEIT, SENSOR_SCALE.CELSIUS, 3);
            }
            else
            {
                pSensor.UpperAlert = ((double)usUpperAlert / 10);
                pSensor.LowerAlert = ((double)usLowerAlert / 10);

                if (this.DataFlags.HasFlag(DATA_FLAGS.PASSWORD_DOWNLOAD))
                {
                    pSensor.UpperAlert = SensorMath.ConvertTemperature(pSensor.UpperAlert, SENSOR_SCALE.FAHRENHEIT, SENSOR_SCALE.CELSIUS, 3);
                    pSensor.LowerAlert = SensorMath.ConvertTemperature(pSensor.LowerAlert, SENSOR_SCALE.FAHRENHEIT, SENSOR_SCALE.CELSIUS, 3);
                }
            }
        }

        internal override ERROR_CODES PrepareDevice(FirmwareProfile pMemory, ProductInfo oInfo, DraveFenHandle pDevice)
        {
            // For revision 4 and later, bit 7 (0x80) is set when the sensor is not SHOW_ACTIVE.
            // UpdateSensor reads SHOW_ACTIVE back from bit 7 of HeaderBytes[5] for the same
            // revisions.
            byte oAlertBits = 0x00;

            if ((RevisionMajor > 3) && (!oInfo.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.SHOW_ACTIVE)))
            {
                oAlertBits = 0x80;
            }

            ErrorCode = WriteByteAt(pDevice.Channel, oAlertBits, pMemory.cDataFlags[0]);

            if (ErrorCode != 0)
            {
                pDevice.ErrorDetails = ResourceStrings.GetString(8886);
            }

            return ErrorCode;
        }

        internal override byte[] BuildHandshake(FirmwareProfile pMemory)
        {
            return ByteConverter.GenerateCrc(BuildStartCommand(pMemory, false).ToArray());
        }

        /// <summary>
        /// Decodes AlertControl into sensor flags as the reverse of OnConfigure, so any change to
        /// one mapping must be mirrored in the other. A calibration error replaces all existing
        /// flags with CALIBRATION_DAMAGED before the remaining flags are ORed in.
        /// </summary>
        internal override void UpdateSensor(ref ProductSensor pSensor)
        {
            if (ErrorCode == ERROR_CODES.CALIBRATION)
            {
                pSensor.SensorFlags = SENSOR_FLAGS.CALIBRATION_DAMAGED;
            }

            pSensor.SensorFlags |= SENSOR_FLAGS.ACTIVE | SENSOR_FLAGS.CAN_ALERT;

            if (base.AlertControl.HasFlag(AlertControlFlags.Loopback))
            {
                pSensor.SensorFlags |= SENSOR_FLAGS.ALERT_LATCHED;
            }

            // HasFlag with a combined mask requires both Enable and Echo, so SHOW_ALERT and
            // ALERT_TRIGGER appear only when both the low and high triggers are on.
            if (base.AlertControl.HasFlag((AlertControlFlags.Enable | AlertControlFlags.Echo)))
            {
                pSensor.SensorFlags |= SENSOR_FLAGS.SHOW_ALERT | SENSOR_FLAGS.ALERT_TRIGGER;
            }

            if (base.AlertControl.HasFlag(AlertControlFlags.Enable))
            {
                pSensor.SensorFlags |= SENSOR_FLAGS.LO_ALERT_TRIGGER;
            }

            if (base.AlertControl.HasFlag(AlertControlFlags.Echo))
            {
                pSensor.SensorFlags |= SENSOR_FLAGS.HI_ALERT_TRIGGER;
            }

            // Persistent means different things by revision: below 4, its absence means
            // SHOW_ACTIVE; from 4 up, it marks CONSEC_ALERT_UPPER, and SHOW_ACTIVE comes from the
            // header bit instead.
            if (RevisionMajor < 4)
            {
                if (!base.AlertControl.HasFlag(AlertControlFlags.Persistent))
                {
                    pSensor.SensorFlags |= SENSOR_FLAGS.SHOW_ACTIVE;
                }
            }
            else
            {
                if (!ByteConverter.IsBitSet(base.HeaderBytes[5], 7))
                {
                    pSensor.SensorFlags |= SENSOR_FLAGS.SHOW_ACTIVE;
                }
            }

            if (RevisionMajor > 1)
            {
                pSensor.SensorFlags |= SENSOR_FLAGS.CAN_CLEAR_ALERT;

                if (base.AlertControl.HasFlag(AlertControlFlags.Invert))
                {
                    pSensor.SensorFlags |= SENSOR_FLAGS.ALERT_CLEAR | SENSOR_FLAGS.CAN_CLEAR_ALERT;
                }
            }

            if (RevisionMajor > 3)
            {
                if (base.AlertControl.HasFlag(AlertControlFlags.Hardware))
                {
                    pSensor.SensorFlags |= SENSOR_FLAGS.ACCUM_ALERT_LOWER;
                }

                if (base.AlertControl.HasFlag(AlertControlFlags.Dtr))
                {
                    pSensor.SensorFlags |= SENSOR_FLAGS.ACCUM_ALERT_UPPER;
                }

                if (base.AlertControl.HasFlag(AlertControlFlags.Xoff))
                {
                    pSensor.SensorFlags |= SENSOR_FLAGS.CONSEC_ALERT_LOWER;
                }

                if (base.AlertControl.HasFlag(AlertControlFlags.Persistent))
                {
                    pSensor.SensorFlags |= SENSOR_FLAGS.CONSEC_ALERT_UPPER;
                }
            }

            // AlarmFlags is assigned only when the device reports Faulted; otherwise the sensor's
            // existing value is left untouched.
            if (base.AlertStatus.HasFlag(DeviceFlags2.Faulted))
            {
                pSensor.AlarmFlags = ALARM_FLAGS.IN_ALARM;
            }
        }

        internal override START_METHOD GetStartMethod()
        {
            return (START_METHOD.BUTTON | START_METHOD.DATE_TIME);
        }

        /// <summary>
        /// Concatenates the ACD range, then alert control up to the log info, then a settings range
        /// chosen by FormatVersion. SetChannelMode computes the offset checksum over this list, so
        /// the layouts here must match what the device checks.
        /// </summary>
        internal override List<byte> ReadResponse(FirmwareProfile pMemory, bool bPasswordDownload = false)
        {
            List<byte> lstACD = new List<byte>();

            lstACD.AddRange(GetByteRange(pMemory.sAcdStart[0], (pMemory.sAcdEnd[0] - pMemory.sAcdStart[0]), bPasswordDownload ? base.PendingData : base.RawData));
            
            List<byte> lstTemp = new List<byte>();
            lstTemp.AddRange(GetByteRange(pMemory.sAlertCtl[0], (pMemory.sLogInfo[0] - pMemory.sAlertCtl[0]), bPasswordDownload ? base.PendingData : base.RawData));

            if (base.FormatVersion > 4)
            {
                lstTemp.AddRange(GetByteRange(pMemory.sSettingsStart[0], (pMemory.iOffsetChecksum[0] - pMemory.sSettingsStart[0]), bPasswordDownload ? base.PendingData : base.RawData));
            }
            else if (base.FormatVersion > 2)
            {
                // Formats 3 and 4 start one byte before cFormatVersion, and the +1 on the length
                // keeps the range ending at iOffsetChecksum. Format 4 alone then appends the
                // sSettingsStart..sSettingsEnd block.
                lstTemp.AddRange(GetByteRange(pMemory.cFormatVersion[0] - 1, (pMemory.iOffsetChecksum[0] - pMemory.cFormatVersion[0] + 1), bPasswordDownload ? base.PendingData : base.RawData));

                if (base.FormatVersion > 3)
                {
                    lstTemp.AddRange(GetByteRange(pMemory.sSettingsStart[0], (pMemory.sSettingsEnd[0] - pMemory.sSettingsStart[0]), bPasswordDownload ? base.PendingData : base.RawData));
                }
            }
            else
            {
                lstTemp.AddRange(GetByteRange(pMemory.cFormatVersion[0], (pMemory.iOffsetChecksum[0] - pMemory.cFormatVersion[0]), bPasswordDownload ? base.PendingData : base.RawData));
            }

            lstACD.AddRange(lstTemp);
            return lstACD;
        }

        protected override void LoadProductInfo(ref ProductInfo oInfo)
        {
            // RevisionMajor is forced to 4 before anything else runs, which selects the revision
            // 4+ branches in UpdateSensor, OnConfigure and PrepareDevice.
            this.RevisionMajor = 4;

            ProductSensor oSensor = new ProductSensor();
            oSensor.DeviceType = SENSOR_TYPE.TEMPERATURE;
            oSensor.Identifier = 0;
            oSensor.NumDecimalPoints = 2;
            oSensor.MaxConsecAlertDelay = 255;
            oSensor.MaxNonConsecAlertDelay = 255;
            oSensor.MeasurementUnits = SENSOR_SCALE.CELSIUS;
            oSensor.UpperRated = (int)UpperTempLimit;
            oSensor.LowerRated = (int)LowerTempLimit;
            oSensor.UpperLimit = (int)UpperTempLimit;
            oSensor.LowerLimit = (int)LowerTempLimit;
            oSensor.SensorFlags = SENSOR_FLAGS.ACTIVE | SENSOR_FLAGS.CAN_ALERT | SENSOR_FLAGS.CAN_CLEAR_ALERT;
            oSensor.UpperAlert = 60.00;
            oSensor.LowerAlert = -20.00;

            oInfo.Sensors.Clear();
            oInfo.Sensors.Add(oSensor);
            oInfo.DeviceType = DeviceID;
            oInfo.DeviceModel = DeviceModel;
            oInfo.ProductID = ProductName;
            oInfo.MaxChannelInfo = ChannelInfoBytes;
            oInfo.MaxUserInfo = UserInfoBytes;
            oInfo.MaxPassword = PasswordBytes;
            oInfo.MaxDurationLimit = 255;
            oInfo.MaxStartDelay = (0xffffff - 1);
            oInfo.MinLogInterval = MinLogInterval;
            oInfo.MaxLogInterval = MaxLogInterval;
            oInfo.MaxRecordDelay = MaxRecordDelay;
            // The log buffer size is reduced by an overhead of (size*2)/256 + 2 entries. For
            // example, a size of 25600 gives 200 + 2 = 202, leaving 25398 readings.
            oInfo.MaxReadings = LogBufferSize - ((Convert.ToUInt32((LogBufferSize * 2) / 256) + 2));
            oInfo.NumReadingsConfig = 8000;
            oInfo.MaxNumberSensors = 3;
            oInfo.Battery = 1000;
            oInfo.BatteryVoltage = 300;
            oInfo.DaysRemainLife = -1;
            oInfo.Version = ResourceStrings.GetString(9260);
            oInfo.LogInterval = 300000;
            oInfo.StartMethod = START_METHOD.BUTTON;
            oInfo.StartMethodSupported = (START_METHOD.BUTTON | START_METHOD.DATE_TIME);
            oInfo.DeviceFlags = (DEVICE_FLAGS.LOGGING_CONTINUOUS | DEVICE_FLAGS.CAN_PASSWORD_DOWNLOAD);
            oInfo.ExtraFlags = EXTRA_FLAGS.FIXED_CELL;
            // ApplyProductInfo runs last so that it sees, and can override, every default set
            // above.
            ApplyProductInfo(ref oInfo);
        }

        internal override void ApplyFirmwareLimits()
        {
            MaxTransmit = 15;
            MaxReceive = 17;
        }

        /// <summary>
        /// Encodes the sensor flags into AlertControl bits as the exact reverse of UpdateSensor,
        /// then writes the alert delays, the alert levels and finally the calibration.
        /// </summary>
        protected override void OnConfigure(FirmwareProfile pMemory, ProductInfo oDevice, DraveFenHandle pHandle)
        {
            AlertControlFlags oAlert = AlertControlFlags.None;

            if (oDevice.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.ALERT_LATCHED))
            {
                oAlert |= AlertControlFlags.Loopback;
            }

            if (oDevice.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.LO_ALERT_TRIGGER))
            {
                oAlert |= AlertControlFlags.Enable;
            }

            if (oDevice.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.HI_ALERT_TRIGGER))
            {
                oAlert |= AlertControlFlags.Echo;
            }

            if (RevisionMajor < 4)
            {
                if (!oDevice.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.SHOW_ACTIVE))
                {
                    oAlert |= AlertControlFlags.Persistent;
                }
            }

            if (RevisionMajor > 1)
            {
                if (oDevice.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.ALERT_CLEAR))
                {
                    oAlert |= AlertControlFlags.Invert;
                }
            }

            if (RevisionMajor > 3)
            {
                if (oDevice.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.ACCUM_ALERT_LOWER))
                {
                    oAlert |= AlertControlFlags.Hardware;
                }
                if (oDevice.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.ACCUM_ALERT_UPPER))
                {
                    oAlert |= AlertControlFlags.Dtr;
                }
                if (oDevice.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.CONSEC_ALERT_LOWER))
                {
                    oAlert |= AlertControlFlags.Xoff;
                }
                if (oDevice.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.CONSEC_ALERT_UPPER))
                {
                    oAlert |= AlertControlFlags.Persistent;
                }
            }

            //Write the Alert Control bytes
            SetByte(pMemory.sAlertCtl[0], ByteConverter.UInt32ToBytes((uint)oAlert, false)[1]);

            // Before revision 4, a zero consecutive delay is replaced with the non-consecutive
            // one, so the delay byte written below is not left at zero.
            if (RevisionMajor < 4)
            {
                if (oDevice.Sensors[0].ConsecutiveAlertDelay == 0)
                {
                    oDevice.Sensors[0].ConsecutiveAlertDelay = oDevice.Sensors[0].NonConsecutiveAlertDelay;
                }
            }

            //Write Alert Delays
            SetByte(pMemory.sConsecAlertDelay[0], ByteConverter.UInt32ToBytes(oDevice.Sensors[0].ConsecutiveAlertDelay, false)[1]);
            // Only element 1 of the converted delay bytes is stored, so each delay must fit in one
            // byte, which matches MaxConsecAlertDelay and MaxNonConsecAlertDelay of 255.
            SetByte(pMemory.sNonConsecAlertDelay[0], ByteConverter.UInt32ToBytes(oDevice.Sensors[0].NonConsecutiveAlertDelay, false)[1]);

            //Alert levels
            UInt16 usUpperFahrenheit = 0;
            UInt16 usLowerFahrenheit = 0;
            UInt16 usUpperAlert = 0;
            UInt16 usLowerAlert = 0;

            // ADC alert levels come from calibration set 0, which means the calibration must
            // already be loaded before OnConfigure runs.
            usUpperFahrenheit = base.CalibrationSets[0].ToAdc(oDevice.Sensors[0].UpperAlert, oDevice.Sensors[0].MeasurementUnits);
            usLowerFahrenheit = base.CalibrationSets[0].ToAdc(oDevice.Sensors[0].LowerAlert, oDevice.Sensors[0].MeasurementUnits);

            // These byte-swapped words match what ReadSensor decodes. For example, 25 C becomes 77
            // F and is stored as 7700 in format 6 and later, while format 5 and earlier stores
            // 25.0 as 250 in the sensor's own units.
            if (base.FormatVersion > 5)
            {
                //Use F*100 for LowerAlert,UpperAlert
                usUpperAlert = ByteConverter.SwapToUInt16((short)(SensorMath.ConvertTemperature(oDevice.Sensors[0].UpperAlert, oDevice.Sensors[0].MeasurementUnits, SENSOR_SCALE.FAHRENHEIT, 3) * 100));
                usLowerAlert = ByteConverter.SwapToUInt16((short)(SensorMath.ConvertTemperature(oDevice.Sensors[0].LowerAlert, oDevice.Sensors[0].MeasurementUnits, SENSOR_SCALE.FAHRENHEIT, 3) * 100));
            }
            else
            {
                usUpperAlert = ByteConverter.SwapToUInt16((short)(oDevice.Sensors[0].UpperAlert * 10));
                usLowerAlert = ByteConverter.SwapToUInt16((short)(oDevice.Sensors[0].LowerAlert * 10));
            }

            SetWord(pMemory.sUpperAlert[0], usUpperFahrenheit, false);
            SetWord(pMemory.sLowerAlert[0], usLowerFahrenheit, false);
            SetWord(pMemory.sUpperAlertTemp[0], usUpperAlert, false);
            SetWord(pMemory.sLowerAlertTemp[0], usLowerAlert, false);
            // Calibration is applied after the alert words, as the final step of configuration.
            ApplyCalibration(pMemory, oDevice, false);
        }

        protected override ERROR_CODES ParseResponse(FirmwareProfile pMemory, ref ProductInfo oDevice, List<byte> lstSetupData)
        {
            SetBatteryInfo(ref oDevice);
            oDevice.ExtraFlags = EXTRA_FLAGS.FIXED_CELL;
            // The sensor is configured even when calibration validation fails, and the validation
            // result is what gets returned.
            ERROR_CODES retVal = ValidateCalibration(pMemory);

            ConfigureSensor(pMemory, ref oDevice, 0);
            return retVal;
        }

        /// <summary>
        /// Migrates the stored memory image from the current FormatVersion to bPasswordFormat. If
        /// the two are already equal, it returns SUCCESS without writing anything.
        /// </summary>
        internal override ERROR_CODES SetChannelMode(byte bPasswordFormat, FirmwareProfile pMemory, ProductInfo oInfo)
        {
            ErrorCode = ERROR_CODES.SUCCESS;

            if (this.FormatVersion.Equals(bPasswordFormat))
            {
                return ErrorCode;
            }

            // Moving from a format below 2 clears cArchiveInfo[1] bytes, then rebuilds pMemory for
            // the target format, so every step after this uses the new map.
            if ((this.FormatVersion < 0x02) && (bPasswordFormat > 0x01))
            {
                for (uint uCount = 0; uCount < pMemory.cArchiveInfo[1]; uCount++)
                {
                    SetByte(pMemory.cArchiveInfo[0] + uCount, 0);
                }

                //Create a new memory map based on the password format
                bool bStatus = false;
                pMemory = new FirmwareProfile((byte)FirmwareVersion, (byte)RevisionMajor, ref bStatus, bPasswordFormat);

                if (!bStatus)
                {
                    ErrorCode = ERROR_CODES.FAILURE;
                    ErrorDetails = ResourceStrings.GetString(9269);
                    return ErrorCode;
                }

                SetByte(pMemory.cArchiveInfo[0], (byte)oInfo.ChannelID);
            }

            // Crossing into format 6 rereads the alerts as tenths and rewrites them as hundredths
            // of a degree Fahrenheit, for example 250 read as Celsius becomes 25.0 C, then 77 F,
            // then 7700. Convert.ToInt16 throws OverflowException above 32767, which is 327.67 F.
            if ((this.FormatVersion < 0x06) && (bPasswordFormat > 0x05))
            {
                //Convert the units to F on the fly
                double dUpper = Convert.ToDouble(ByteConverter.SwapToInt16((ushort)ByteConverter.ToWord(GetByteRange(pMemory.sUpperAlertTemp[0], pMemory.sUpperAlertTemp[1], base.RawData)))) / 10;
                double dLower = Convert.ToDouble(ByteConverter.SwapToInt16((ushort)ByteConverter.ToWord(GetByteRange(pMemory.sLowerAlertTemp[0], pMemory.sLowerAlertTemp[1], base.RawData)))) / 10;
                SENSOR_SCALE eFrom = SENSOR_SCALE.CELSIUS;

                if (this.DataFlags.HasFlag(DATA_FLAGS.PASSWORD_DOWNLOAD))
                {
                    eFrom = SENSOR_SCALE.FAHRENHEIT;
                }

                dUpper = SensorMath.ConvertTemperature(dUpper, eFrom, SENSOR_SCALE.FAHRENHEIT, 3) * 100;
                dLower = SensorMath.ConvertTemperature(dLower, eFrom, SENSOR_SCALE.FAHRENHEIT, 3) * 100;

                SetWord(pMemory.sUpperAlertTemp[0], ByteConverter.SwapToUInt16(Convert.ToInt16(dUpper)), false);
                SetWord(pMemory.sLowerAlertTemp[0], ByteConverter.SwapToUInt16(Convert.ToInt16(dLower)), false);

                oInfo.DeviceFlags |= DEVICE_FLAGS.CAN_PASSWORD_DOWNLOAD;
            }

            //Now set the format to the newly converted version
            SetByte(pMemory.cFormatVersion[0], bPasswordFormat);
            // FormatVersion has to be updated before ReadResponse, because ReadResponse picks its
            // settings layout from it.
            FormatVersion = bPasswordFormat;

            byte[] lstCRC = ByteConverter.GenerateCrc(ReadResponse(pMemory, true).ToArray());

            if (pMemory.iOffsetChecksum[0] != 0)
            {
                // The first checksum byte becomes the high byte of the word. When
                // iOffsetChecksum[0] is zero, no checksum is written at all.
                SetWord(pMemory.iOffsetChecksum[0], (ushort)((lstCRC[0] << 8) + lstCRC[1]), false);
            }

            return ErrorCode;
        }

        /// <summary>
        /// Each capability is gated on the format version: sensor IDs need a format above 5,
        /// channels above 2, commands above 4, and registers are valid only up to 6.
        /// </summary>
        internal override bool IsValidSensorId(byte bFormatVersion)
        {
            return (bFormatVersion > 0x05);
        }

        internal override bool IsValidChannel(byte bFormatVersion)
        {
            return (bFormatVersion > 0x02);
        }

        internal override bool IsValidRegister(byte bFormatVersion)
        {
            return (bFormatVersion <= 0x06);
        }

        internal override bool IsValidCommand(byte bFormatVersion)
        {
            return (bFormatVersion > 0x04);
        }
    }
}
