/*
 * Turns the device's raw memory image (RawData) into product and calibration data, using addresses
 * and byte ranges taken from a FirmwareProfile. LoadCalibrationTable reads a nibble header and a
 * table of 4-byte calibration points, and calls ReadCorrectionItems for the correction block
 * stored right after that table. ReadSensorTable builds the ADC conversion table for set 0 only.
 * ReadCredentials decodes text fields with a code-page fallback, and the date, index and fix
 * helpers pack or unpack values for writing back through the changed-block machinery.
 */
namespace Devices
{
    using System;
    using System.Text;
    using DraveFen.SDK.DraveFenIO;

    internal abstract partial class CalibrationReaderBase : DeviceBase
    {
        /// <summary>
        /// DaysRemainLife is -1 in both branches; only Battery and BatteryVoltage depend on whether
        /// UStatus carries the Read flag.
        /// </summary>
        protected void SetBatteryInfo(ref ProductInfo info)
        {
            if (UStatus.HasFlag(AccessFlags.Read))
            {
                info.Battery = 1000;
                info.BatteryVoltage = 300;
                info.DaysRemainLife = -1;
            }
            else
            {
                info.Battery = 0;
                info.BatteryVoltage = 0;
                info.DaysRemainLife = -1;
            }
        }

        /// <summary>
        /// Zero means no date and gives DateTime.MinValue, as does any field out of range or any
        /// text that DateTime.Parse rejects.
        /// </summary>
        internal DateTime DecodeDate(uint encodedDate)
        {
            if (encodedDate == 0U)
            {
                return DateTime.MinValue;
            }

            // The year is bits 0-6, the day bits 7-11 and the month bits 12-15; for example 26519
            // splits into year 23, day 15 and month 6.
            var year = (byte)(encodedDate & 127U);

            var day = (byte)((encodedDate & 3968U) >> 7);

            var month = (byte)((encodedDate & 61440U) >> 12);

            // This check catches zero and out-of-range fields before parsing, but impossible dates
            // such as day 31 in a 30-day month only fail inside Parse.
            if (year > 99 || month > 12 || day > 31 || year < 1 || month < 1 || day < 1)
            {
                return DateTime.MinValue;
            }

            var text = ResourceStrings.GetString(8268) + year.ToString(ResourceStrings.GetString(8273), null) +
                       ResourceStrings.GetString(470) + month.ToString(ResourceStrings.GetString(8273), null) + ResourceStrings.GetString(470) +
                       day.ToString(ResourceStrings.GetString(8273), null) + ResourceStrings.GetString(8278);
            // DateTime.Parse follows the current culture's date format, so any failure is caught
            // and mapped to MinValue.
            try
            {
                return DateTime.Parse(text);
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// The byte layout differs from DecodeDate's: month in the high nibble of byte 0 with
        /// day&gt;&gt;1 below it, and the year offset from 2000 in byte 1 with the day's low bit as
        /// bit 7. For example, 15 June 2023 gives {103, 151}.
        /// </summary>
        internal byte[] EncodeDate(DateTime date)
        {
            return new[]
                {
                    Convert.ToByte((date.Month << 4) + ((date.Day & 31) >> 1)),
                    Convert.ToByte((date.Year - 2000 & 127) + (((date.Day & 1) > 0) ? 128 : 0))
                };
        }

        /// <summary>
        /// Both branches give 224 + index; for example 3 gives 227 and 20 gives 244.
        /// </summary>
        internal byte EncodeCalibrationIndex(int index)
        {
            if (index < 16)
            {
                return (byte)(224 + (byte)index);
            }

            return (byte)(240 + (byte)(index - 16));
        }

        /// <summary>
        /// Does nothing and returns false unless FixCalibration is set.
        /// </summary>
        internal bool TryFixCalibration(DraveFenHandle handle, FirmwareProfile firmware)
        {
            if (!FixCalibration)
            {
                return false;
            }

            SetChangedByte(160U, CalibrationBytes[0]);
            SetChangedByte(161U, CalibrationBytes[1]);

            // Each stored byte becomes 1 when the matching CalibrationBytes entry is zero and 0
            // otherwise.
            RawData[160] = (byte)((CalibrationBytes[0] != 0) ? 0 : 1);
            RawData[161] = (byte)((CalibrationBytes[1] != 0) ? 0 : 1);

            // The flag is cleared before writing, so a failed write is not retried on the next
            // call; the result is true only when WriteChangedBlocks returns 0.
            FixCalibration = false;

            return WriteChangedBlocks(handle.Channel, firmware) == 0;
        }

        /// <summary>
        /// Ignores firmware here, but overrides get it in case they need it.
        /// </summary>
        internal virtual DateTime GetBaseDate(FirmwareProfile firmware)
        {
            return BaseDate;
        }

        protected virtual bool LoadCalibrationTable(FirmwareProfile firmware, int tableIndex)
        {
            var result = true;

            var header = ByteConverter.
                SplitNibbles(RawData[Convert.ToInt32(firmware.CalibrationHeaderAddress[0])]);

            // The second nibble is the number of 4-byte calibration points; the first is the table
            // version.
            var count = header[1];

            // A first nibble above 7 carries a recalibration flag in its top bit, which is
            // recorded and stripped so that only the version remains.
            if (header[0] > 7)
            {
                ReCalibrated = true;
                header[0] = Convert.ToByte(header[0] - 8);
            }

            var address = Convert.ToUInt16(firmware.CalibrationTableAddress[0] + count * 4);
            // Reads the byte one past the start of the area that follows the last calibration
            // point, where the correction block begins.
            CalInstallKey = RawData[address + 1];

            if (!ReadCorrectionItems(firmware, count, tableIndex))
            {
                result = false;
            }

            CalibrationSets[tableIndex].CalVersion = header[0];

            // Fewer than 9 points still loads the table but reports false; zero points return
            // false before Clear, so earlier items stay.
            if (count < 9)
            {
                result = false;
            }

            if (count < 1)
            {
                return false;
            }

            CalibrationSets[tableIndex].CalibrationItems.Clear();

            for (var i = 0; i < count; i++)
            {
                // Each point is 2 bytes of raw value followed by a 2-byte signed temperature in
                // tenths of a degree, so a raw -125 becomes -12.5.
                var point = Convert.ToUInt16(ByteConverter.BytesToValue(GetByteRange(firmware.
                    CalibrationTableAddress[0] + Convert.ToUInt32(i * 4), 2, RawData)));

                var rawTemperature = ByteConverter.ToSigned(Convert.ToUInt16(ByteConverter.BytesToValue(GetByteRange(firmware.CalibrationTableAddress[0] + Convert.ToUInt32(i * 4) + 2U, 2, RawData))));

                var temperature = Convert.ToDouble(rawTemperature) / 10;
                var item = new CalibrationItem(point, rawTemperature, temperature);
                CalibrationSets[tableIndex].CalibrationItems.Add(item);
            }

            // Upper and lower limits come from the first and last items, which expects the table
            // to be in descending temperature order.
            CalibrationSets[tableIndex].UpperLimit = CalibrationSets[tableIndex].CalibrationItems[0].Temperature;

            CalibrationSets[tableIndex].LowerLimit = CalibrationSets[tableIndex].
                CalibrationItems[CalibrationSets[tableIndex].CalibrationItems.Count - 1].Temperature;

            return result;
        }

        protected virtual void ReadCredentials(FirmwareProfile firmware, ref ProductInfo info)
        {
            var password = GetByteRange(firmware.PasswordRange[0], firmware.PasswordRange[1],
                RawData);

            var userInfo = GetByteRange(firmware.UserInfoRange[0], firmware.UserInfoRange[1],
                RawData);

            // Turns a field whose first two bytes are both 255 into one that starts with 0 before
            // the terminator trim.
            if ((password[0] == 255 && password[1] == 255) || (userInfo[0] == 255 && userInfo[1] == 255))
            {
                if (password[0] == 255 && password[1] == 255)
                {
                    password[0] = 0;
                }

                if (userInfo[0] == 255 && userInfo[1] == 255)
                {
                    userInfo[0] = 0;
                }
            }

            password = ByteConverter.TrimTerminator(password);

            userInfo = ByteConverter.TrimTerminator(userInfo);

            // A code page of 0 means Windows-1252; otherwise the stored code page is tried, and an
            // exception from GetEncoding or decoding falls back to 1252.
            if (info.CodePage == 0U)
            {
                if (password != null)
                {
                    info.Password = Encoding.GetEncoding(1252).GetString(password);
                }

                if (userInfo != null)
                {
                    info.UserInfo = Encoding.GetEncoding(1252).GetString(userInfo);
                }
            }
            else
            {
                if (password != null)
                {
                    try
                    {
                        info.Password = Encoding.GetEncoding(Convert.ToInt32(info.CodePage)).GetString(password);
                    }
                    catch
                    {
                        info.Password = Encoding.GetEncoding(1252).GetString(password);
                    }
                }

                if (userInfo != null)
                {
                    try
                    {
                        info.UserInfo = Encoding.GetEncoding(Convert.ToInt32(info.CodePage)).GetString(userInfo);
                    }
                    catch
                    {
                        info.UserInfo = Encoding.GetEncoding(1252).GetString(userInfo);
                    }
                }
            }
        }

        internal virtual void ReadSensorTable(FirmwareProfile firmware)
        {
            CalibrationSets[0].TableID = RawData[Convert.ToInt32(firmware.TableIdAddress[0])];

            // A TableID of 255 means there is no sensor table, so all other conversion fields are
            // left as they were.
            if (CalibrationSets[0].TableID == 255)
            {
                return;
            }

            CalibrationSets[0].Conversions.ValueScale = SENSOR_SCALE.CELSIUS;

            CalibrationSets[0].Conversions.NumberEntries = RawData[Convert.ToInt32(firmware.EntryCountAddress[0])];

            // Step, MaxValue and MinValue are stored in 1/80 units; for example, a raw step of 40
            // gives 0.5.
            CalibrationSets[0].Conversions.Step = Convert.ToDouble(ByteConverter.BytesToValue(GetByteRange(firmware.
                StepRange[0], firmware.StepRange[1], RawData))) / 80.0;

            CalibrationSets[0].Conversions.CalCount = Convert.ToUInt16(ByteConverter.BytesToValue(GetByteRange(
                firmware.CalCountRange[0], firmware.CalCountRange[1], RawData)));

            CalibrationSets[0].Conversions.MaxValue = SensorMath.DecodeTwosComplement(Convert.ToUInt16(
                ByteConverter.BytesToValue(GetByteRange(firmware.MaxValueRange[0],
                    firmware.MaxValueRange[1], RawData)))) / 80.0;

            CalibrationSets[0].Conversions.MinValue = SensorMath.DecodeTwosComplement(Convert.ToUInt16(
                ByteConverter.BytesToValue(GetByteRange(firmware.MinValueRange[0],
                    firmware.MinValueRange[1], RawData)))) / 80.0;

            // Point i has temperature MaxValue - Step*i and the ADC value read from the i-th
            // 2-byte entry. Points are appended without clearing the list first, and zero entries
            // on an empty list make the [0] lookups below throw.
            for (var i = 0; i < CalibrationSets[0].Conversions.NumberEntries; i++)
            {
                var address = firmware.ConversionTableAddress[0] + Convert.ToUInt32(i * 2);
                var item = new ConversionPoint(CalibrationSets[0].Conversions.MaxValue - CalibrationSets[0].Conversions.
                    Step * i, Convert.ToUInt16(ByteConverter.BytesToValue(GetByteRange(address, 2, RawData))));

                CalibrationSets[0].Conversions.ConversionPoints.Add(item);
            }

            CalibrationSets[0].UpperLimit = CalibrationSets[0].Conversions.ConversionPoints[0].Temperature;

            // The ADC limits come from the opposite ends of the list to the temperature limits:
            // UpperLimitADC from the last point, LowerLimitADC from the first.
            CalibrationSets[0].UpperLimitADC = CalibrationSets[0].Conversions.
                ConversionPoints[CalibrationSets[0].Conversions.ConversionPoints.Count - 1].ADCValue;

            CalibrationSets[0].LowerLimit = CalibrationSets[0].Conversions.ConversionPoints[CalibrationSets[0].
                Conversions.ConversionPoints.Count - 1].Temperature;

            CalibrationSets[0].LowerLimitADC = CalibrationSets[0].Conversions.ConversionPoints[0].ADCValue;
        }

        protected virtual bool ReadCorrectionItems(FirmwareProfile firmware, byte calibrationCount, int tableIndex)
        {
            // A header byte below 16 means there is no correction block, which counts as success.
            if (RawData[Convert.ToInt32(firmware.CalibrationHeaderAddress[0])] < 16)
            {
                return true;
            }

            var address = Convert.ToUInt16(firmware.CalibrationTableAddress[0] + calibrationCount * 4);

            var header = ByteConverter.SplitNibbles(RawData[address]);

            // This sets the reader's own CalVersion from the correction header, not the per-set
            // one assigned in LoadCalibrationTable.
            CalVersion = header[0];

            try
            {
                for (var i = 0; i < header[1]; i++)
                {
                    // Correction items are 3 bytes each and start two bytes past the block header:
                    // a 2-byte signed temperature and a 1-byte signed correction, both in tenths.
                    var offset = Convert.ToUInt32(address + 2 + i * 3);

                    var rawTemperature = ByteConverter.ToSigned(Convert.ToUInt16(ByteConverter.BytesToValue(
                        GetByteRange(offset, 2, RawData))));

                    var rawCorrection = ByteConverter.ToSigned(RawData[Convert.ToInt32(offset + 2U)]);
                    var temperature = Convert.ToDouble(rawTemperature) / 10;
                    var correction = Convert.ToDouble(rawCorrection) / 10;
                    var item = new CorrectionItem(temperature, correction);
                    // Items are appended without clearing the list first, so calling this again
                    // adds the same items a second time.
                    CalibrationSets[tableIndex].CorrectionItems.Add(item);
                }
            }
            catch
            {
                // Any failure, such as reading past RawData, reports false, and the items added
                // before it remain in the list.
                return false;
            }

            return true;
        }
    }
}
