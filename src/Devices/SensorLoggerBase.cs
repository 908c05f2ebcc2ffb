/*
 * Implements the device behaviour shared by single-sensor temperature loggers on top of
 * CalibrationReaderBase. It sets size and interval limits, estimates battery life from header
 * bytes, dates and readings, builds the start-command block and its CRC, and converts alert
 * settings between sensor flags and an EEPROM control byte. Most methods read fields from RawData
 * at offsets given by a FirmwareProfile, or from PendingData when the scale argument is true, and
 * write back through WriteByteToEeprom and WriteDoubleWordToEeprom. BuildStartCommand feeds the
 * CRC that CanStart checks, that GetDeviceData and BuildHandshake return, and that
 * StoreProductInfo rewrites. Battery state flows from CalculateBatteryCapacity (hundredths of a
 * volt) into GetStatusCode (tenths of a percent) inside UpdateProductInfo, which then caps the
 * result by voltage.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Threading;

using DraveFen.SDK.DraveFenIO;

using AlertControlFlags = Devices.ControlFlags;

#endregion

namespace Devices
{
    /// <summary>
    /// Provides the functionality shared by single sensor temperature loggers.
    /// </summary>
    internal abstract class SensorLoggerBase : CalibrationReaderBase
    {
        /// <summary>
        /// Holds no state of its own; all limits are assigned later by InitializeDefaults.
        /// </summary>
        protected SensorLoggerBase()
        {
        }

        /// <summary>
        /// Sealed, so derived logger classes cannot change these limits, which LoadProductInfo
        /// later copies into ProductInfo. Intervals and delays are in milliseconds, and the buffer
        /// size depends only on DeviceID.
        /// </summary>
        protected sealed override void InitializeDefaults()
        {
            MinLogInterval = 60000u;                                    // 60 seconds = 60000 milliseconds
            MaxLogInterval = 65535000u;                                 // 65535 seconds = 65535000 milliseconds
            MaxRecordDelay = 65535000u;                                 // 65535 seconds = 65535000 milliseconds
            PasswordBytes = 6;                                          // Password is 6 bytes
            UserInfoBytes = 38;                                         // Allow 38 bytes for user info
            ChannelInfoBytes = 10;                                      // Allow 10 bytes for channel info

            // Allocate a local comm buffer to the maximum download size for this device type.
            if (DeviceID == DEVICE_TYPE.SRIC4)
            {
                // SRIC4 devices get the smaller 4000-byte download buffer; every other DeviceID in
                // this family gets 8096 bytes.
                MaxBuffer = 4000u;
            }
            else
            {
                MaxBuffer = 8096u;
            }
        }

        /// <summary>
        /// Reports no bulk-read support for every device handled by this class.
        /// </summary>
        protected override bool SupportsBulkRead()
        {
            return false;
        }

        /// <summary>
        /// Calculates the remaining battery life in tenths of a percent.
        /// </summary>
        /// <param name="recordedData"></param>
        /// <param name="productData"></param>
        /// <returns></returns>
        protected override ushort GetStatusCode(FirmwareProfile recordedData, ProductInfo productData)
        {
            // Starts from the capacity byte times ten and subtracts a term proportional to days
            // since installation and another proportional to days since the base date, plus cold
            // exposure. It divides by the stored capacity, rounds to one decimal, and returns
            // tenths of a percent. Example: initial and stored 600, installed 100 days and stopped
            // 50 days before download give 13.7 and 28.8, so 100 * 557.5 / 600 = 92.9, returned as
            // 929. It needs productData.BatteryVoltage set first, because several branches test
            // it.
            double battery_life_percent = 0;

            // The installed date is packed in the InstalledDate field; a value DecodeDate cannot
            // interpret shows up as DateTime.MinValue, which sends the method to the voltage-only
            // estimate below.
            DateTime dtInstalled = DecodeDate(ByteConverter.ToUInt32(GetByteRange(recordedData.InstalledDate[0], recordedData.InstalledDate[1], RawData)));
            // The EEPROM keeps capacity as one byte in units of ten, so byte 60 becomes 600 and
            // byte 255 becomes 2550.
            ushort initialBatteryCapacity = Convert.ToUInt16(RawData[Convert.ToInt32(recordedData.BatteryCapacity[0])] * 10);

            // This fallback applies only when the clock is before the date in resource 8151, the
            // capacity byte is zero, the voltage exceeds 270, and the install date lies strictly
            // between the dates in resources 8190 and 8229. It substitutes 15 for SRIC4 and 60
            // otherwise. StoreProductInfo applies the same test and writes the substitute to
            // EEPROM.
            if (DateTime.Now < DateTime.Parse(ResourceStrings.GetString(8151)))
            {
                if (initialBatteryCapacity == 0 && productData.BatteryVoltage > 270)
                {
                    if (dtInstalled > DateTime.Parse(ResourceStrings.GetString(8190)))
                    {
                        if (dtInstalled < DateTime.Parse(ResourceStrings.GetString(8229)))
                        {
                            initialBatteryCapacity = (ushort)((DeviceID == DEVICE_TYPE.SRIC4) ? 15 : 60);
                        }
                    }
                }
            }

            // With no capacity at all, the method returns 10, which is 1.0% in the
            // tenths-of-a-percent scale.
            if (initialBatteryCapacity == 0)
            {
                return 0xa;
            }

            double daysStopped;
            // This is the divisor for the percentage. It falls back to the current capacity when
            // the format predates it (FormatVersion 0) or the byte reads 0 or 255, so the
            // denominator is never zero here.
            ushort initialBatteryCapacityStored = Convert.ToUInt16(RawData[Convert.ToInt32(recordedData.BatteryCapacityStored[0])] * 10);
            if (FormatVersion == 0 || initialBatteryCapacityStored == 0 || initialBatteryCapacityStored == 2550)
            {
                initialBatteryCapacityStored = initialBatteryCapacity;
            }

            DateTime dtStopped = GetBaseDate(recordedData);
            // Without both dates, the estimate comes only from voltage in steps: above 300 gives
            // 80.0%, above 290 gives 60.0%, above 270 gives 40.0%, above 250 gives 20.0%, and
            // anything else gives 0.
            if (dtInstalled == DateTime.MinValue || dtStopped == DateTime.MinValue)
            {
                if (FormatVersion > 1)
                {
                    // For TRIL8 on FormatVersion 2 or later, the step table is replaced by a
                    // single cut: 3.50 V or more gives 80.0%, and anything lower gives 0.
                    if (DeviceModel == DEVICE_TYPE.TRIL8)
                    {
                        return (productData.BatteryVoltage >= 350 ? (ushort)800 : (ushort)0);
                    }
                }

                if (productData.BatteryVoltage > 300)
                {
                    return 800;
                }

                if (productData.BatteryVoltage > 290)
                {
                    return 600;
                }

                if (productData.BatteryVoltage > 270)
                {
                    return 400;
                }

                if (productData.BatteryVoltage > 250)
                {
                    return 200;
                }

                return 0;
            }

            if (dtInstalled != DateTime.MinValue && dtStopped != DateTime.MinValue)
            {
                // Clamping the stop date to the install date keeps the second interval from
                // covering time before installation.
                if (dtStopped < dtInstalled)
                {
                    dtStopped = dtInstalled;
                }
            }

            // Example: 100 days from installation to download times 0.137 gives 13.7 capacity
            // units.
            daysStopped = ((productData.Downloaded - dtInstalled).TotalDays) * 0.137;
            var daysInTransit = 0.0;
            // When the base date is unset, GetBaseDate returns DateTime.Now, normally later than
            // the download time, and this comparison skips the in-use loss for that case.
            if (dtStopped < productData.Downloaded)
            {
                // Example: 50 days from the stop date to download times 0.576 gives 28.8 capacity
                // units.
                daysInTransit = ((productData.Downloaded - dtStopped).TotalDays) * 0.576;
            }

            if (dtStopped != DateTime.MinValue)
            {
                // Cold-exposure loss is added only for ProductID 1 with a FormatVersion above 0,
                // and it is in the same capacity units as the two day-based terms.
                if (ProductID == 1)
                {
                    if (FormatVersion > 0)
                    {
                        daysInTransit += CalculateColdExposureLoss(recordedData, productData);
                    }
                }
            }

            // The percentage is relative to the stored capacity, so if the current capacity byte
            // exceeds the stored one the result can go above 100%.
            battery_life_percent = Math.Round((100d * (initialBatteryCapacity - daysStopped - daysInTransit) / initialBatteryCapacityStored), 1);
            if (battery_life_percent < 0)
            {
                battery_life_percent = 0;
            }

            // Marks that a calculated capacity loss was produced; CalculateColdExposureLoss sets
            // the same flag.
            BattCapLossCalculated = true;

            // Convert.ToUInt16 rounds to the nearest integer, so 92.9 becomes 929.
            return Convert.ToUInt16(battery_life_percent * 10);
        }

        /// <summary>
        /// Returns hundredths of a volt, which UpdateProductInfo stores as BatteryVoltage and then
        /// compares against 251, 261 and 350, and which GetStatusCode compares against its voltage
        /// steps.
        /// </summary>
        protected override ushort CalculateBatteryCapacity(FirmwareProfile recordedData)
        {
            // Battery voltage comes from the ratio of two ADC bytes in the header, scaled against
            // 2.60 V. Example: reference 128 and battery 64 give 260 * (127/255) / (191/255) =
            // 172.9, which rounds to 173 (1.73 V). A battery byte of 255 would divide by zero, so
            // no capacity is reported.
            double referenceReading = Convert.ToDouble(HeaderBytes[13]) / 255d;
            double batteryReading = Convert.ToDouble(HeaderBytes[14]) / 255d;
            if (HeaderBytes[14] == 255)
            {
                return 0;
            }
            return Convert.ToUInt16(260d * (1d - referenceReading) / (1d - batteryReading));
        }

        /// <summary>
        /// Concatenates the start-command block and the readings region into the byte sequence
        /// whose CRC is kept at StartCrc. Any change to the ranges here changes every CRC computed
        /// by CanStart, GetDeviceData, BuildHandshake and StoreProductInfo.
        /// </summary>
        internal override List<byte> BuildStartCommand(FirmwareProfile recordedData, bool scale = false)
        {
            List<byte> byteArray = new List<byte>();
            // StoreProductInfo passes scale = true so that the CRC is built from PendingData;
            // every other caller uses RawData.
            var workingBuffer = scale ? PendingData : RawData;

            byteArray.AddRange(GetByteRange(recordedData.StartCommandBlock[0], recordedData.StartCommandBlock[1], workingBuffer));
            // The range starts at ReadingsStart and runs through the last byte of the ReadingsEnd
            // field. Example: ReadingsStart 40 and ReadingsEnd {60, 2} give 60 - 40 + 2 = 22
            // bytes.
            byteArray.AddRange(GetByteRange(recordedData.ReadingsStart[0], recordedData.ReadingsEnd[0] - recordedData.ReadingsStart[0] + recordedData.ReadingsEnd[1], workingBuffer));

            return byteArray;
        }

        /// <summary>
        /// Returns true only when both stored CRC bytes at StartCrc and StartCrc + 1 match a CRC
        /// freshly computed over RawData; a mismatch in either byte returns false.
        /// </summary>
        protected override bool CanStart(FirmwareProfile recordedData)
        {
            byte[] crc = ByteConverter.ComputeCrc(BuildStartCommand(recordedData, false).ToArray());
            if (RawData[Convert.ToInt32(recordedData.StartCrc[0])] == crc[0])
            {
                if (RawData[Convert.ToInt32(recordedData.StartCrc[0] + 1u)] == crc[1])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns four bytes: the two stored CRC bytes followed by the two freshly computed ones,
        /// so a caller can compare them the same way CanStart does.
        /// </summary>
        internal override List<byte> GetDeviceData(FirmwareProfile recordedData)
        {
            List<byte> returnList = new List<byte>(4)
            {
                RawData[Convert.ToInt32(recordedData.StartCrc[0])],
                RawData[Convert.ToInt32(recordedData.StartCrc[0]) + 1]
            };

            byte[] crc = ByteConverter.ComputeCrc(BuildStartCommand(recordedData, false).ToArray());
            returnList.AddRange(crc);

            return returnList;
        }

        /// <summary>
        /// Chooses the pad byte from the first element that ByteConverter.ToBits gives for the
        /// PadConfig byte: 252 when that element is 1, and 255 otherwise.
        /// </summary>
        protected override byte GetPadByte(FirmwareProfile recordedData)
        {
            if (ByteConverter.ToBits(RawData[Convert.ToInt32(recordedData.PadConfig[0])])[0] == 1)
            {
                return 252;
            }

            return 255;
        }

        /// <summary>
        /// Every logger handled by this class reports itself as streaming.
        /// </summary>
        internal override bool IsStreaming()
        {
            return true;
        }

        /// <summary>
        /// Sets ErrorCode to USE_EXPIRED once the start count reaches the lease starts plus the
        /// lease extension, and to SUCCESS otherwise. A leaseStarts of 0 disables the limit.
        /// Example: leaseStarts 5 with extension 0 expires at the fifth start.
        /// </summary>
        internal override ERROR_CODES CheckLeaseExpired(FirmwareProfile recordedData, ProductInfo productData, DraveFenHandle hHandleData)
        {
            uint numberOfStarts = hHandleData.Product.NumberOfStarts;
            uint leaseExtension = ByteConverter.ToUInt32(GetByteRange(recordedData.LeaseExtension[0], recordedData.LeaseExtension[1], RawData));
            uint leaseStarts = ByteConverter.ToUInt32(GetByteRange(recordedData.LeaseStarts[0], recordedData.LeaseStarts[1], RawData));

            if (numberOfStarts > 0u)
            {
                // With a single-start lease and no extension, after at least one start and with
                // restricted use allowed, the extension is written to EEPROM as 1. It is also used
                // immediately, so the limit becomes 2 starts within this same call.
                if (leaseStarts == 1u && leaseExtension == 0u)
                {
                    if (ReaderOptions.Instance.AllowRestricted)
                    {
                        WriteByteToEeprom(recordedData.LeaseExtension[0], 1);
                        leaseExtension = 1u;
                    }
                }
            }

            if (leaseStarts > 0u && numberOfStarts >= leaseExtension + leaseStarts)
            {
                ErrorCode = ERROR_CODES.USE_EXPIRED;
            }
            else
            {
                ErrorCode = ERROR_CODES.SUCCESS;
            }

            return ErrorCode;
        }

        /// <summary>
        /// Writes 0 to the PrepareRegister offset on the handle's channel. On failure it records
        /// resource text 8886 in ErrorDetails and returns the failing code unchanged.
        /// </summary>
        internal override ERROR_CODES PrepareDevice(FirmwareProfile recordedData, ProductInfo productData, DraveFenHandle hHandleData)
        {
            ErrorCode = WriteByteAt(hHandleData.Channel, 0, recordedData.PrepareRegister[0]);
            if (ErrorCode != ERROR_CODES.SUCCESS)
            {
                hHandleData.ErrorDetails = ResourceStrings.GetString(8886);
            }

            return ErrorCode;
        }

        /// <summary>
        /// Sums the degrees below -30 °C for each reading, weighted by the log interval in hours
        /// (milliseconds / 3.6e6), then scales the sum by 0.012. Example: a 300000 ms interval is
        /// 0.0833 h, so one reading at -40 °C adds 10 * 0.0833 = 0.833, giving a final loss of
        /// 0.01. With no readings it returns 0 and leaves BattCapLossCalculated alone.
        /// </summary>
        private double CalculateColdExposureLoss(FirmwareProfile recordedData, ProductInfo productData)
        {
            double capacityLoss = 0d;
            double temperature = 0d;

            if (productData.NumOfReadings > 0u)
            {
                double threshold = -30d;
                for (int index = 0; index < productData.Readings.Count; index++)
                {
                    // Readings are converted from the sensor's own units to Celsius with three
                    // decimals, so the -30 threshold is always compared in Celsius.
                    temperature = SensorMath.ConvertTemperature(productData.Readings[index].Reading[0], productData.Sensors[0].MeasurementUnits, SENSOR_SCALE.CELSIUS, 3);
                    if (temperature < threshold)
                    {
                        capacityLoss += (threshold - temperature) * (productData.LogInterval / 3.6e+06);
                    }
                }

                capacityLoss = 0.012 * capacityLoss;
                BattCapLossCalculated = true;
            }

            return capacityLoss;
        }

        /// <summary>
        /// Decodes the BaseDate field. A zero field means no stored date: it returns a start time
        /// rebuilt from ProductTimeStart, the StartOffset seconds and timeOffsetSeconds when the
        /// Retry flag is set, RevisionMajor is above 0 and WritePointer is nonzero, and
        /// DateTime.Now otherwise.
        /// </summary>
        internal override DateTime GetBaseDate(FirmwareProfile recordedData)
        {
            if (ByteConverter.ToUInt32(GetByteRange(recordedData.BaseDate[0], recordedData.BaseDate[1], RawData)) == 0u)
            {
                if (ControlFlags.HasFlag(FrameFlags.Retry))
                {
                    if (RevisionMajor > 0 && WritePointer > 0u)
                    {
                        return ProductTimeStart + TimeSpan.FromSeconds(ByteConverter.ToUInt32(GetByteRange(recordedData.StartOffset[0], recordedData.StartOffset[1], RawData))) + new TimeSpan(0, 0, timeOffsetSeconds);
                    }
                }

                return DateTime.Now;
            }

            DateTime dtInstalled = DecodeDate(ByteConverter.ToUInt32(GetByteRange(recordedData.BaseDate[0], recordedData.BaseDate[1], RawData)));
            // When the stored bytes do not decode, the same bytes are decoded again in reversed
            // byte order. The method returns DateTime.MinValue only if both attempts fail.
            if (dtInstalled == DateTime.MinValue)
            {
                return DecodeDate(ByteConverter.ToUInt32(ByteConverter.SwapByteOrder(GetByteRange(recordedData.BaseDate[0], recordedData.BaseDate[1], RawData))));
            }

            return dtInstalled;
        }

        /// <summary>
        /// Loads the alert ADC counts into calibration set 0 and converts the stored alert
        /// temperatures, kept in hundredths of a degree Fahrenheit, into Celsius. Example: a stored
        /// 3560 is 35.60 °F, which becomes 2.000 °C.
        /// </summary>
        internal override void ReadSensor(FirmwareProfile recordedData, ref ProductSensor sensorProperties)
        {
            CalibrationSets[0].LowerAlertADC = (ushort)ByteConverter.ToUInt32(GetByteRange(recordedData.LowerAlertAdc[0], recordedData.LowerAlertAdc[1], RawData));
            CalibrationSets[0].UpperAlertADC = (ushort)ByteConverter.ToUInt32(GetByteRange(recordedData.UpperAlertAdc[0], recordedData.UpperAlertAdc[1], RawData));

            // The field is taken as a signed 16-bit value, matching the short cast OnConfigure
            // uses when writing, so temperatures below 0 °F come back negative.
            short upperAlert = ByteConverter.ToInt16(Convert.ToUInt16(ByteConverter.ToUInt32(GetByteRange(recordedData.UpperAlertTemp[0], recordedData.UpperAlertTemp[1], RawData))));
            short lowerAlert = ByteConverter.ToInt16(Convert.ToUInt16(ByteConverter.ToUInt32(GetByteRange(recordedData.LowerAlertTemp[0], recordedData.LowerAlertTemp[1], RawData))));

            sensorProperties.UpperAlert = SensorMath.ConvertTemperature(upperAlert / 100d, SENSOR_SCALE.FAHRENHEIT, SENSOR_SCALE.CELSIUS, 3);
            sensorProperties.LowerAlert = SensorMath.ConvertTemperature(lowerAlert / 100d, SENSOR_SCALE.FAHRENHEIT, SENSOR_SCALE.CELSIUS, 3);
        }

        /// <summary>
        /// Returns the same two-byte CRC over RawData that CanStart expects to find at StartCrc.
        /// </summary>
        internal override byte[] BuildHandshake(FirmwareProfile recordedData)
        {
            return ByteConverter.ComputeCrc(BuildStartCommand(recordedData, false).ToArray());
        }

        /// <summary>
        /// Translates the EEPROM alert control bits into sensor flags, mirroring how OnConfigure
        /// builds them.
        /// </summary>
        internal override void UpdateSensor(ref ProductSensor sensorProperties)
        {
            if (ErrorCode == ERROR_CODES.CALIBRATION)
            {
                // This is a plain assignment, so a calibration error discards any flags already on
                // the sensor before the standard flags are added back; otherwise existing flags
                // are kept.
                sensorProperties.SensorFlags = SENSOR_FLAGS.CALIBRATION_DAMAGED;
            }

            sensorProperties.SensorFlags |= (SENSOR_FLAGS.ACTIVE | SENSOR_FLAGS.CAN_ALERT | SENSOR_FLAGS.CAN_CLEAR_ALERT);

            if (AlertControl.HasFlag(AlertControlFlags.Loopback))
            {
                sensorProperties.SensorFlags |= SENSOR_FLAGS.ALERT_LATCHED;
            }

            // HasFlag with a combined value needs both bits, so ALERT_TRIGGER is set only when
            // Enable and Echo are both on, while each bit alone still sets its own low or high
            // trigger below.
            if (AlertControl.HasFlag(AlertControlFlags.Enable | AlertControlFlags.Echo))
            {
                sensorProperties.SensorFlags |= SENSOR_FLAGS.ALERT_TRIGGER;
            }

            if (AlertControl.HasFlag(AlertControlFlags.Enable))
            {
                sensorProperties.SensorFlags |= SENSOR_FLAGS.LO_ALERT_TRIGGER;
            }

            if (AlertControl.HasFlag(AlertControlFlags.Echo))
            {
                sensorProperties.SensorFlags |= SENSOR_FLAGS.HI_ALERT_TRIGGER;
            }

            // SHOW_ACTIVE is the inverse of the Persistent bit, just as OnConfigure sets
            // Persistent when SHOW_ACTIVE is absent.
            if (!AlertControl.HasFlag(AlertControlFlags.Persistent))
            {
                sensorProperties.SensorFlags |= SENSOR_FLAGS.SHOW_ACTIVE;
            }

            if (AlertControl.HasFlag(AlertControlFlags.Invert))
            {
                sensorProperties.SensorFlags |= SENSOR_FLAGS.ALERT_CLEAR;
            }

            if (sensorProperties.SensorFlags.HasFlag(SENSOR_FLAGS.ALERT_TRIGGER))
            {
                // SHOW_ALERT also requires both alert delays to be nonzero, so a zero in either
                // delay hides it even when alerts trigger.
                if ((sensorProperties.ConsecutiveAlertDelay != 0) && (sensorProperties.NonConsecutiveAlertDelay != 0))
                {
                    sensorProperties.SensorFlags |= SENSOR_FLAGS.SHOW_ALERT;
                }
            }

            if (AlertStatus.HasFlag(DeviceFlags2.Faulted))
            {
                // A faulted device replaces the sensor's AlarmFlags with IN_ALARM instead of
                // adding to them.
                sensorProperties.AlarmFlags = ALARM_FLAGS.IN_ALARM;
            }
        }

        /// <summary>
        /// Return the allowed device start types. All devices can be started by 
        /// button press or at a date and time; later revisions also support button sleep.
        /// </summary>
        /// <returns></returns>
        internal override START_METHOD GetStartMethod()
        {
            if (RevisionMajor > 0)
            {
                return START_METHOD.BUTTON | START_METHOD.DATE_TIME | START_METHOD.BUTTON_SLEEP;
            }

            return START_METHOD.BUTTON | START_METHOD.DATE_TIME;
        }

        /// <summary>
        /// Configuration is allowed only for RevisionMajor above 0 with bit 6 set in the
        /// FeatureFlags byte, which is read from DataBuffer rather than RawData.
        /// </summary>
        protected override bool CanConfigure(FirmwareProfile recordedData)
        {
            if (RevisionMajor > 0)
            {
                if (ByteConverter.IsBitSet(DataBuffer[Convert.ToInt32(recordedData.FeatureFlags[0])], 6))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Acts only on TRIL8 devices with RevisionMajor above 0 and RevisionMinor above 3. It
        /// writes a four-byte command to CommandRegister, waits, reads four bytes back and
        /// recomputes BatteryVoltage from byte 2. A failed write or a short read leaves productData
        /// unchanged.
        /// </summary>
        protected override void BindHandle(FirmwareProfile recordedData, ProductInfo productData, DraveFenHandle hHandleData)
        {
            if (RevisionMajor > 0)
            {
                if (RevisionMinor > 3)
                {
                    if (DeviceModel == DEVICE_TYPE.TRIL8)
                    {
                        var command = new List<byte> { 4, 0, 48, 0 };

                        ErrorCode = WriteBytesAt(hHandleData.Channel, command, recordedData.CommandRegister[0]);
                        if (ErrorCode != ERROR_CODES.SUCCESS)
                        {
                            return;
                        }

                        // Blocks the calling thread for 1.5 seconds so the read-back below comes
                        // only after this pause.
                        Thread.Sleep(1500);

                        command.Clear();
                        command.AddRange(hHandleData.Channel.ReadMemory(recordedData.CommandRegister[0], 4u, RegisterIndex.Register2, 17, 2));

                        if (command.Count < 4)
                        {
                            return;
                        }

                        double referenceReading = Convert.ToDouble(HeaderBytes[13]) / 255d;
                        double batteryReading = Convert.ToDouble(command[2]) / 255d;
                        // This is the same formula as CalculateBatteryCapacity, with the freshly
                        // read byte in place of header byte 14. A byte of 255 gives 0 V instead of
                        // dividing by zero, and the check below then sets Battery to 0.
                        productData.BatteryVoltage = command[2] == 255 ? (ushort)0 : Convert.ToUInt16(260d * (1d - referenceReading) / (1d - batteryReading));

                        // Below 2.80 V the battery percentage is forced to 0, whatever
                        // GetStatusCode produced earlier.
                        if (productData.BatteryVoltage < 280)
                        {
                            productData.Battery = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Concatenates four regions, each running from a start field up to but not including the
        /// offset of the following field. The PendingData/RawData choice follows the same scale
        /// rule as BuildStartCommand.
        /// </summary>
        internal override List<byte> ReadResponse(FirmwareProfile recordedData, bool scale = false)
        {
            List<byte> returnList = new List<byte>();
            var workingBuffer = scale ? PendingData : RawData;

            returnList.AddRange(GetByteRange(recordedData.BatteryCapacity[0], recordedData.BatteryBlockEnd[0] - recordedData.BatteryCapacity[0], workingBuffer));
            returnList.AddRange(GetByteRange(recordedData.InstalledDate[0], recordedData.InstalledBlockEnd[0] - recordedData.InstalledDate[0], workingBuffer));
            returnList.AddRange(GetByteRange(recordedData.AlertControlByte[0], recordedData.StartCommandBlock[0] - recordedData.AlertControlByte[0], workingBuffer));
            returnList.AddRange(GetByteRange(recordedData.ChecksumBlock[0], recordedData.Checksum[0] - recordedData.ChecksumBlock[0], workingBuffer));

            return returnList;
        }

        /// <summary>
        /// When a capacity byte and a stop date are present, it ages the capacity by 0.576 per
        /// whole day since the stop date and writes it back. It fills in a missing stored capacity
        /// and refreshes the start CRC, stamps or clears the base date, and rewrites the checksum.
        /// Otherwise it only applies the same fallback capacity that GetStatusCode uses.
        /// </summary>
        internal override void StoreProductInfo(FirmwareProfile recordedData, ProductInfo productData, bool isFlooded = false)
        {
            double initialBatteryCapacity = RawData[Convert.ToInt32(recordedData.BatteryCapacity[0])] * 10;
            byte alertFormat = RawData[Convert.ToInt32(recordedData.AlertFormat[0])];
            DateTime dtInstalled = DecodeDate(ByteConverter.ToUInt32(GetByteRange(recordedData.InstalledDate[0], recordedData.InstalledDate[1], RawData)));
            DateTime dtStopped = GetBaseDate(recordedData);

            if (dtInstalled != DateTime.MinValue)
            {
                if (dtStopped != DateTime.MinValue)
                {
                    if (dtStopped < dtInstalled)
                    {
                        dtStopped = dtInstalled;
                    }
                }
            }

            // Elapsed days are measured from the current UTC time.
            DateTime now = DateTime.Now.ToUniversalTime();
            byte remainingCapacity = 0;
            double capacity = 0d;

            if (initialBatteryCapacity != 0d && dtStopped > DateTime.MinValue)
            {
                // Convert.ToInt32 rounds to the nearest day, with halves going to the even value.
                // Example: 600 capacity and 100 days give 600 - 57.6 = 542.4, so byte 54 is
                // written.
                int daysStopped = Convert.ToInt32((now - dtStopped).TotalDays);
                capacity = initialBatteryCapacity - 0.576 * daysStopped;
                // Day-based aging alone never takes the capacity below 10, so the written byte
                // stays at least 1 unless cold exposure is subtracted next.
                if (capacity < 10d)
                {
                    capacity = 10d;
                }

                remainingCapacity = Convert.ToByte(Math.Round(capacity / 10d));

                if (ProductID == 1 && alertFormat > 0)
                {
                    // Cold exposure is applied after the floor, so it can push the value to 0.
                    // Negative results are clamped before rounding so the byte cast cannot wrap.
                    capacity -= CalculateColdExposureLoss(recordedData, productData);
                    remainingCapacity = (byte)(capacity < 0d ? 0d : Math.Round(capacity / 10d));
                }

                WriteByteToEeprom(recordedData.BatteryCapacity[0], remainingCapacity);

                ushort storedCapacity = Convert.ToUInt16(RawData[Convert.ToInt32(recordedData.BatteryCapacityStored[0])] * 10);
                // A stored capacity of 0 or 2550 (byte 255) counts as unset. It is filled with the
                // original capacity byte, and the start CRC is then recomputed over PendingData so
                // CanStart can still match it.
                if (storedCapacity == 0 || storedCapacity == 2550)
                {
                    WriteByteToEeprom(recordedData.BatteryCapacityStored[0], (byte)(initialBatteryCapacity / 10d));
                    byte[] crc = ByteConverter.ComputeCrc(BuildStartCommand(recordedData, true).ToArray());
                    WriteByteToEeprom(recordedData.StartCrc[0], crc[0]);
                    WriteByteToEeprom(recordedData.StartCrc[0] + 1u, crc[1]);
                }

                // Button-sleep starts and flooded devices get a zero base date; all others get the
                // current time encoded.
                if (productData.StartMethod != START_METHOD.BUTTON_SLEEP && !isFlooded)
                {
                    WriteDoubleWordToEeprom(recordedData.BaseDate[0], EncodeDate(DateTime.Now));
                }
                else
                {
                    WriteDoubleWordToEeprom(recordedData.BaseDate[0], (ushort)0, false);
                }

                // The checksum is written last, after all the other EEPROM writes in this branch.
                WriteDoubleWordToEeprom(recordedData.Checksum[0], ComputeChecksum(recordedData, true), false);
            }
            else
            {
                if (DateTime.Now < DateTime.Parse(ResourceStrings.GetString(8151)) && initialBatteryCapacity == 0d)
                {
                    if (productData.BatteryVoltage > 270)
                    {
                        if (dtInstalled > DateTime.Parse(ResourceStrings.GetString(8190)))
                        {
                            if (dtInstalled < DateTime.Parse(ResourceStrings.GetString(8229)))
                            {
                                // This is the same window and substitute as in GetStatusCode, but
                                // here the raw byte 15 or 60 is persisted, so later reads see 150
                                // or 600.
                                WriteByteToEeprom(recordedData.BatteryCapacity[0], (byte)((DeviceID == DEVICE_TYPE.SRIC4) ? 15 : 60));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds default product information with one Celsius temperature sensor with two
        /// decimals, alert limits of 60 °C and -20 °C, and rated limits from the device temperature
        /// limits. It then passes the result to ApplyProductInfo. RevisionMajor is set to 1, which
        /// enables the revision-gated paths elsewhere in this class.
        /// </summary>
        protected override void LoadProductInfo(ref ProductInfo productInfo)
        {
            RevisionMajor = 1;

            ProductSensor sensor = new ProductSensor();
            sensor.DeviceType = SENSOR_TYPE.TEMPERATURE;
            sensor.Identifier = 0;
            sensor.NumDecimalPoints = 2;
            sensor.MaxConsecAlertDelay = 255;
            sensor.MaxNonConsecAlertDelay = 255;
            sensor.MeasurementUnits = SENSOR_SCALE.CELSIUS;
            sensor.UpperRated = (int)UpperTempLimit;
            sensor.LowerRated = (int)LowerTempLimit;
            sensor.UpperLimit = (int)UpperTempLimit;
            sensor.LowerLimit = (int)LowerTempLimit;
            sensor.SensorFlags = SENSOR_FLAGS.ACTIVE | SENSOR_FLAGS.CAN_ALERT | SENSOR_FLAGS.CAN_CLEAR_ALERT;
            sensor.UpperAlert = 60d;
            sensor.LowerAlert = -20d;
            sensor.CalibratedOn = DateTime.MinValue;
            sensor.CalInstallKey = 0;

            productInfo.Sensors.Clear();
            productInfo.Sensors.Add(sensor);
            productInfo.DeviceType = DeviceID;
            productInfo.DeviceModel = DeviceModel;
            productInfo.ProductID = ProductName;
            productInfo.MaxChannelInfo = ChannelInfoBytes;
            productInfo.MaxUserInfo = UserInfoBytes;
            productInfo.MaxPassword = PasswordBytes;
            productInfo.MaxDurationLimit = 255u;
            productInfo.MaxStartDelay = 16777214u;
            productInfo.MinLogInterval = MinLogInterval;
            productInfo.MaxLogInterval = MaxLogInterval;
            productInfo.MaxRecordDelay = MaxRecordDelay;
            // A part of the log buffer is reserved. Example: a LogBufferSize of 8192 reserves 8192
            // * 2 / 256 + 2 = 66, leaving 8126 readings.
            productInfo.MaxReadings = LogBufferSize - (Convert.ToUInt32(LogBufferSize * 2u / 256u) + 2u);
            productInfo.NumReadingsConfig = 8000u;
            productInfo.MaxNumberSensors = 3;
            // These use the class-wide units: 1000 is 100.0% in tenths of a percent, and 355 is
            // 3.55 V.
            productInfo.Battery = 1000;
            productInfo.BatteryVoltage = 355;
            productInfo.DaysRemainLife = -1;
            productInfo.Version = ResourceStrings.GetString(8959);
            productInfo.LogInterval = 300000u;
            productInfo.StartMethod = START_METHOD.BUTTON;
            productInfo.StartMethodSupported = START_METHOD.BUTTON | START_METHOD.DATE_TIME | START_METHOD.BUTTON_SLEEP;
            productInfo.DeviceFlags = DEVICE_FLAGS.CAN_PASSWORD_DOWNLOAD;
            productInfo.ExtraFlags = EXTRA_FLAGS.FIXED_CELL;

            ApplyProductInfo(ref productInfo);
        }

        internal override void ApplyFirmwareLimits()
        {
            MaxTransmit = 20;
            MaxReceive = 17;
        }

        /// <summary>
        /// Stamps the current time into BaseDate when the pending value is 0 or 65535, unless the
        /// start method is button sleep; an already valid base date is left untouched.
        /// </summary>
        protected override void ApplyProductInfo(FirmwareProfile recordedData, ProductInfo productData, DraveFenHandle hHandleData)
        {
            uint baseDate = ByteConverter.ToUInt32(GetByteRange(recordedData.BaseDate[0], recordedData.BaseDate[1], PendingData));
            if (baseDate == 0u || baseDate == 65535u)
            {
                if (productData.StartMethod != START_METHOD.BUTTON_SLEEP)
                {
                    WriteDoubleWordToEeprom(recordedData.BaseDate[0], EncodeDate(DateTime.Now));
                }
            }
        }

        /// <summary>
        /// Converts the first sensor's flags into the alert control byte, writes the alert delays,
        /// and stores both alert limits as ADC counts and as Fahrenheit hundredths before applying
        /// calibration. It is the inverse of UpdateSensor.
        /// </summary>
        protected override void OnConfigure(FirmwareProfile recordedData, ProductInfo productData, DraveFenHandle hHandleData)
        {
            var alertControl = AlertControlFlags.None;

            // Set up sensor alarm control.
            if (productData.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.ALERT_LATCHED))
            {
                alertControl |= AlertControlFlags.Loopback;
            }

            if (productData.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.LO_ALERT_TRIGGER))
            {
                alertControl |= AlertControlFlags.Enable;
            }

            if (productData.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.HI_ALERT_TRIGGER))
            {
                alertControl |= AlertControlFlags.Echo;
            }

            if (!productData.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.SHOW_ACTIVE))
            {
                alertControl |= AlertControlFlags.Persistent;
            }

            if (productData.Sensors[0].SensorFlags.HasFlag(SENSOR_FLAGS.ALERT_CLEAR))
            {
                alertControl |= AlertControlFlags.Invert;
            }

            // This handles the case where exactly one of the low (Enable) and high (Echo) triggers
            // is requested. FormatVersion 2 records this by writing 3 to AlertFormat, versions
            // below 2 turn on both, and versions above 2 keep the single trigger without touching
            // AlertFormat.
            if (alertControl.HasFlag(AlertControlFlags.Enable) != alertControl.HasFlag(AlertControlFlags.Echo))
            {
                if (FormatVersion == 2)
                {
                    WriteByteToEeprom(recordedData.AlertFormat[0], 3);
                }
                else if (FormatVersion < 2)
                {
                    // Older formats do not support a single alert, so enable both.
                    if (alertControl.HasFlag(AlertControlFlags.Echo))
                    {
                        alertControl |= AlertControlFlags.Enable;
                    }
                    else
                    {
                        alertControl |= AlertControlFlags.Echo;
                    }
                }
            }

            // Only the second of the bytes that GetBytes returns is stored, so the control bits
            // must fall within that byte to reach the device.
            WriteByteToEeprom(recordedData.AlertControlByte[0], ByteConverter.GetBytes((uint)alertControl, false)[1]);

            // A zero consecutive delay is replaced with the non-consecutive delay. This changes
            // productData itself as well as what is written.
            if (productData.Sensors[0].ConsecutiveAlertDelay == 0)
            {
                productData.Sensors[0].ConsecutiveAlertDelay = productData.Sensors[0].NonConsecutiveAlertDelay;
            }

            // As with the control byte, only byte index 1 of each delay's GetBytes result is
            // written.
            WriteByteToEeprom(recordedData.ConsecutiveDelay[0], ByteConverter.GetBytes(productData.Sensors[0].ConsecutiveAlertDelay, false)[1]);
            WriteByteToEeprom(recordedData.NonConsecutiveDelay[0], ByteConverter.GetBytes(productData.Sensors[0].NonConsecutiveAlertDelay, false)[1]);

            UInt16 sensorAdcAlarmHigh = 0;
            UInt16 sensorAdcAlarmLow = 0;
            UInt16 alarmHighTemperature = 0;
            UInt16 alarmLowTemperature = 0;

            // Get sensor 1 alarm ADC counts and temperatures.
            sensorAdcAlarmHigh = CalibrationSets[0].LookupAdcCount(productData.Sensors[0].UpperAlert, productData.Sensors[0].MeasurementUnits);
            sensorAdcAlarmLow = CalibrationSets[0].LookupAdcCount(productData.Sensors[0].LowerAlert, productData.Sensors[0].MeasurementUnits);
            alarmHighTemperature = ByteConverter.ToUInt16((short)(SensorMath.ConvertTemperature(productData.Sensors[0].UpperAlert, productData.Sensors[0].MeasurementUnits, SENSOR_SCALE.FAHRENHEIT, 3) * 100d));
            alarmLowTemperature = ByteConverter.ToUInt16((short)(SensorMath.ConvertTemperature(productData.Sensors[0].LowerAlert, productData.Sensors[0].MeasurementUnits, SENSOR_SCALE.FAHRENHEIT, 3) * 100d));

            WriteDoubleWordToEeprom(recordedData.UpperAlertAdc[0], sensorAdcAlarmHigh, false);
            WriteDoubleWordToEeprom(recordedData.LowerAlertAdc[0], sensorAdcAlarmLow, false);
            WriteDoubleWordToEeprom(recordedData.UpperAlertTemp[0], alarmHighTemperature, false);
            WriteDoubleWordToEeprom(recordedData.LowerAlertTemp[0], alarmLowTemperature, false);

            // Calibration is applied after all alert fields are written.
            ApplyCalibration(recordedData, productData, false);
        }

        /// <summary>
        /// Writes the value 128 at the FeatureFlags offset on the given device and returns that
        /// write's error code; nothing is read back.
        /// </summary>
        internal override ERROR_CODES ReadDeviceStatus(SerialDeviceBase device, FirmwareProfile recordedData)
        {
            return WriteByteAt(device, 128, recordedData.FeatureFlags[0]);
        }

        /// <summary>
        /// Sets Battery (tenths of a percent) and BatteryVoltage. Devices flagged for write or
        /// share access get either forced values or SetBatteryInfo; all others are computed here
        /// and then capped by voltage.
        /// </summary>
        protected override void UpdateProductInfo(FirmwareProfile recordedData, ref ProductInfo productData)
        {
            // Set Battery Values.
            if (UStatus.HasFlag(AccessFlags.Write) || UStatus.HasFlag(AccessFlags.Share))
            {
                if (UStatus.HasFlag(AccessFlags.Execute))
                {
                    // With Execute access the values are forced rather than measured, and the
                    // warning flag marks them.
                    productData.Battery = 1000;                                         // Force 100% battery.
                    productData.BatteryVoltage = 999;
                    productData.ExtraFlags |= EXTRA_FLAGS.BATTERY_WARNING;              // Set battery warning.
                }
                else
                {
                    SetBatteryInfo(ref productData);
                }
            }
            else
            {
                // Voltage must be set before GetStatusCode runs, because GetStatusCode reads
                // productData.BatteryVoltage for its fallback and voltage-only estimates.
                productData.BatteryVoltage = CalculateBatteryCapacity(recordedData);
                productData.Battery = GetStatusCode(recordedData, productData);
                // For TRIL8 on FormatVersion 2 or later, anything below 3.50 V reads as 0%. For
                // all other devices, a reading above 20.0% is capped at 20.0% when voltage is
                // below 2.61 V.
                if (FormatVersion > 1 && DeviceModel == DEVICE_TYPE.TRIL8)
                {
                    if (productData.BatteryVoltage < 350)
                    {
                        productData.Battery = 0;                                        // Cap battery life to 0%.
                    }
                }
                else if (productData.Battery > 200)
                {
                    if (productData.BatteryVoltage < 261)
                    {
                        productData.Battery = 200;
                    }
                }

                // This final cut applies to every device in this branch. Example: 2.55 V with a
                // computed 700 ends at 200, while 2.50 V ends at 0.
                if (productData.BatteryVoltage < 251)
                {
                    productData.Battery = 0;                                            // Cap battery life to 0%.
                }
            }
        }

        /// <summary>
        /// Sets lease and format capability flags and the remaining-life estimate, then validates
        /// calibration and configures sensor 0. The calibration result is returned even though
        /// ConfigureSensor still runs after a failed validation.
        /// </summary>
        protected override ERROR_CODES ParseResponse(FirmwareProfile recordedData, ref ProductInfo productInfo, List<byte> buffer)
        {
            if (DeviceID == DEVICE_TYPE.SRIL8 || DeviceID == DEVICE_TYPE.SRIC4)
            {
                DataFlags |= DATA_FLAGS.LEASED_TRIPS;
            }

            // This is an assignment, so any ExtraFlags already on productInfo are replaced before
            // the format-specific flags are added.
            productInfo.ExtraFlags = EXTRA_FLAGS.FIXED_CELL;
            if (FormatVersion == 2)
            {
                productInfo.ExtraFlags |= EXTRA_FLAGS.SRIC_CAN_FORMAT_UPGRADE_3;
            }

            if (FormatVersion == 3)
            {
                productInfo.ExtraFlags |= EXTRA_FLAGS.SRIC_CAN_ADVANCED_ALERT;
            }

            productInfo.DaysRemainLife = EstimateBatteryLevel(recordedData, productInfo);

            if (DataFlags.HasFlag(DATA_FLAGS.LEASED_TRIPS) && productInfo.NumberOfStarts != 0u)
            {
                // Once starts reach the configured maximum, the analyzer flag is set alone when no
                // lease extension is stored, and together with the preset flag when one is.
                if (productInfo.NumberOfStarts >= productInfo.MaxStartsConfig)
                {
                    if (ByteConverter.ToUInt32(GetByteRange(recordedData.LeaseExtension[0], recordedData.LeaseExtension[1], RawData)) == 0u)
                    {
                        productInfo.ExtraFlags |= EXTRA_FLAGS.LEASE_EXPIRED_ANALYZER;
                    }
                    else
                    {
                        productInfo.ExtraFlags = productInfo.ExtraFlags | EXTRA_FLAGS.LEASE_EXPIRED_ANALYZER | EXTRA_FLAGS.LEASE_EXPIRED_PRESET;
                    }
                }
            }

            ERROR_CODES eErrorCode = ValidateCalibration(recordedData);
            ConfigureSensor(recordedData, ref productInfo, 0);
            return eErrorCode;
        }

        internal override bool IsValidSensorId(byte value)
        {
            return true;
        }

        internal override bool IsValidChannel(byte value)
        {
            return true;
        }

        /// <summary>
        /// ProductID 1 accepts registers 0 to 3 and ProductID 2 accepts 0 to 4; any other ProductID
        /// rejects every value.
        /// </summary>
        internal override bool IsValidRegister(byte value)
        {
            if (ProductID == 1)
            {
                return value <= 3;
            }

            return ProductID == 2 && value <= 4;
        }

        internal override bool IsValidCommand(byte value)
        {
            return true;
        }
    }
}
