/*
 * Configures a USB logging device for a new run, and reads battery and base-date values back from
 * its cached report buffer RawData. Connect runs checks in order (pending calibration, PC clock
 * against a stored date, lease, optional validation), stops the device if it is logging, then
 * stages settings, start and current times and a checksum into RawData between BeginChanges and
 * WriteChangedBlocks. WriteDeviceHeader then sends the clock and one command byte. Each failing
 * step stores its code in ErrorCode and returns it at once. EstimateBatteryLevel and GetBaseDate
 * decode stored dates and retry another byte order or field when a result is MinValue or more than
 * a day ahead of UtcNow.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Devices
{
    internal partial class AlertSettingsMapper : CalibrationReaderBase
    {
        internal override DraveFen.SDK.DraveFenIO.ERROR_CODES Connect(FirmwareProfile usbReportDef, DraveFen.SDK.DraveFenIO.ProductInfo productInfo, DraveFen.SDK.DraveFenIO.DraveFenHandle dravefenHandle, bool addtolist = true)
        {
            // Checked before any USB traffic, so a device with calibration pending is never
            // touched; the code is kept in ErrorCode as well as returned.
            if (CalibrationPending)
            {
                ErrorCode = DraveFen.SDK.DraveFenIO.ERROR_CODES.CALIBRATION;
                return ErrorCode;
            }

            // A negative difference means the PC clock is earlier than the date parsed from the
            // resource string, so connecting stops. DateTime.Parse throws if that string is not a
            // date.
            if ((DateTime.Now - DateTime.Parse(ResourceStrings.GetString(3067))).TotalSeconds < 0)
            {
                ErrorCode = DraveFen.SDK.DraveFenIO.ERROR_CODES.INVALID_PC_CLOCK;
                return ErrorCode;
            }

            ErrorCode = CheckLeaseExpired(usbReportDef, productInfo, dravefenHandle);
            if (ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.USB_OK)
            {
                return ErrorCode;
            }

            // When addtolist is false, validation is skipped and ErrorCode still holds the USB_OK
            // from the lease check, so the next test passes.
            if (addtolist)
                ErrorCode = ValidateConfiguration(usbReportDef, productInfo, dravefenHandle);

            if (ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.USB_OK)
            {
                return ErrorCode;
            }            

            //stop the device from logging
            if ((dravefenHandle.Product.DeviceFlags).HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CURRENTLY))
            {
                // Runs only while the device reports it is logging. Firmware 8 first gets command
                // byte 6 on the Report8 out address.
                if (ErrorCode == DraveFen.SDK.DraveFenIO.ERROR_CODES.USB_OK)
                {
                    if (FirmwareVersion == 8)
                    {
                        byte control = 6;
                        ErrorCode = dravefenHandle.Channel.WriteCommandByte(usbReportDef.Report8_OutEndPoint[0], control, 2);
                    }
                }
                // Clears the top bit of LTStatus, so 0x85 becomes 0x05. This write runs whether or
                // not the firmware 8 command succeeded, and its result replaces ErrorCode.
                byte status = (byte)((int)LTStatus & ~0x80);
                ErrorCode = dravefenHandle.Channel.WriteByte(usbReportDef.Report2_OutEndPoint[0], status, 2);
                if (ErrorCode == DraveFen.SDK.DraveFenIO.ERROR_CODES.USB_OK)
                {
                    if (FirmwareVersion == 7)
                    {
                        ErrorCode = dravefenHandle.Channel.WriteByte(usbReportDef.Report1_OutEndPoint[0], 1, 2);
                    }
                }
                // Zeroes the cached status byte so the staged image no longer holds the old status
                // value.
                RawData[(int)usbReportDef.Report2_OutEndPoint[0]] = 0;
            }
            // A failure anywhere in the stop sequence sets the detail text and returns before
            // anything is staged.
            if (ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.USB_OK)
            {
                dravefenHandle.ErrorDetails = ResourceStrings.GetString(3088);
                return ErrorCode;
            }
            // The writes below are made between BeginChanges and the WriteChangedBlocks call near
            // the end, which sends them over the channel.
            BeginChanges();
            write_data(usbReportDef.Report14_OutEndPoint[0], 0, false);
            write_data(usbReportDef.Report10_OutEndPoint[0], 0, false);
            write_data(usbReportDef.Report0_OutEndPoint[0], 0, false);
            if (FirmwareVersion == 7)
            {
                write_report(usbReportDef.Report1_InEndPoint[0], 1); //old dravefen
            }
            write_data(usbReportDef.ReportC_OutEndPoint[0], ByteConverter.SwapBytes(ByteConverter.ToBytes(GetAdjustedLogInterval(productInfo, dravefenHandle), false)));
            // The reading count is NumReadingsConfig when positive, otherwise MaxReadings, cast to
            // ushort and byte-swapped like the log interval above.
            if (productInfo.NumReadingsConfig > 0)
                write_data(usbReportDef.ReportE_OutEndPoint[0], ByteConverter.SwapBytes(ByteConverter.ToBytes((ushort)productInfo.NumReadingsConfig, false)));
            else
                write_data(usbReportDef.ReportE_OutEndPoint[0], ByteConverter.SwapBytes(ByteConverter.ToBytes((ushort)productInfo.MaxReadings, false)));
            // Without continuous logging, NumReadingsConfig is also written to Report5, even when
            // it is zero.
            if (!(productInfo.DeviceFlags).HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CONTINUOUS))
            {
                write_data(usbReportDef.Report5_OutEndPoint[0], ByteConverter.SwapBytes(ByteConverter.ToBytes((ushort)productInfo.NumReadingsConfig, false)));
            }
            // Skipped when the profile gives 0 for the Report3 address. Integer division drops the
            // remainder, so a StartDelay of 150000 stores 2.
            if (usbReportDef.Report3_OutEndPoint[0] != 0)
            {
                write_data(usbReportDef.Report3_OutEndPoint[0], ByteConverter.SwapBytes(ByteConverter.ToBytes((ushort)(productInfo.StartDelay /60000), false)));
            }
            write_report(usbReportDef.Report2_InEndPoint[0], 0);
            // The int cast applies before negation, so UTC+2 gives -120 and UTC-5 gives 300. The
            // value is passed in 15-minute steps, for example -120/15 = -8.
            var timezone = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes * -1; //Utc-Local  GMT+000
            write_report(usbReportDef.ReportD_OutEndPoint[0], ByteConverter.EncodeTimeZone(timezone/15));
            // The duration limit is written only with restricted or super-user options and a
            // nonzero Report7 address, and only byte [1] of its conversion is written.
            if (ReaderOptions.Instance.AllowRestricted || ReaderOptions.Instance.SuperUser)
            {
                if (usbReportDef.Report7_InEndPoint[0] != 0)
                {
                    write_report(usbReportDef.Report7_InEndPoint[0],
                        ByteConverter.ToBytes(productInfo.DurationLimit, false)[1]);
                }
            }
            // LControl is read from RawData after these two calls, so it sees any value they stage
            // at the Report4 address.
            WriteConfiguration(usbReportDef, productInfo, dravefenHandle);
            StoreProductInfo(usbReportDef, dravefenHandle.Product, false);
            LControl = (DraveFen.SDK.DraveFenIO.LCONTROL)RawData[Convert.ToInt32(usbReportDef.Report4_OutEndPoint[0])];
            // Each of the four flags below is set or cleared to match productInfo, and the other
            // bits of the device byte are kept.
            if (productInfo.LControl.HasFlag(DraveFen.SDK.DraveFenIO.LCONTROL.ALLOWPUSHBUTTONSTOP))
            {
                LControl |= DraveFen.SDK.DraveFenIO.LCONTROL.ALLOWPUSHBUTTONSTOP;
            }
            else
            {
                LControl &= ~DraveFen.SDK.DraveFenIO.LCONTROL.ALLOWPUSHBUTTONSTOP;
            }
            if (productInfo.LControl.HasFlag(DraveFen.SDK.DraveFenIO.LCONTROL.INHIBITOKLED))
            {
                LControl |= DraveFen.SDK.DraveFenIO.LCONTROL.INHIBITOKLED;
            }
            else
            {
                LControl &= ~DraveFen.SDK.DraveFenIO.LCONTROL.INHIBITOKLED;
            }
            if (productInfo.LControl.HasFlag(DraveFen.SDK.DraveFenIO.LCONTROL.ALLOWRESTART))
            {
                LControl |= DraveFen.SDK.DraveFenIO.LCONTROL.ALLOWRESTART;
            }
            else
            {
                LControl &= ~DraveFen.SDK.DraveFenIO.LCONTROL.ALLOWRESTART;
            }
            if (productInfo.LControl.HasFlag(DraveFen.SDK.DraveFenIO.LCONTROL.QUICKSTARTENABLE))
            {
                LControl |= DraveFen.SDK.DraveFenIO.LCONTROL.QUICKSTARTENABLE;
            }
            else
            {
                LControl &= (~DraveFen.SDK.DraveFenIO.LCONTROL.QUICKSTARTENABLE);
            }
            // These two device types always get QUICKSTARTENABLE, overriding a clear made just
            // above.
            if (productInfo.DeviceType == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.UTRED3016R ||
                productInfo.DeviceType == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.UTRED30WIFI)
            {
                LControl |= DraveFen.SDK.DraveFenIO.LCONTROL.QUICKSTARTENABLE;
            }

            // TEMPERATURE_BEEP is cleared whatever the settings say.
            LControl &= ~DraveFen.SDK.DraveFenIO.LCONTROL.TEMPERATURE_BEEP;

            write_report(usbReportDef.Report4_OutEndPoint[0], (byte)LControl);
            OnConfigure(usbReportDef, productInfo, dravefenHandle);

            // For USRIC4, FileControl is forced to NONE before FillPdfConfig reads it. Sensors[0]
            // requires at least one sensor.
            if (DeviceID == DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC4)
            {
                productInfo.PDFInfo.FileControl = DraveFen.SDK.DraveFenIO.USB_FILE_CONTROL.NONE;
            }

            FillPdfConfig(productInfo.PDFInfo, usbReportDef, productInfo.Sensors[0].MeasurementUnits, productInfo);

            // Only the low three bits count, and since a byte cannot be negative this is a zero
            // test. Zero writes 1; nonzero writes 3, or 1 when PASSWORD_DOWNLOAD is set.
            if (((byte)productInfo.PDFInfo.FileControl & 7) <= 0)
            {
                write_report(usbReportDef.ReportF_OutEndPoint[0], 1);
            }
            else
            {
                if (!(productInfo.DeviceFlags).HasFlag(DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.PASSWORD_DOWNLOAD))
                {
                    write_report(usbReportDef.ReportF_OutEndPoint[0], 0x3);
                }
                else
                {
                    write_report(usbReportDef.ReportF_OutEndPoint[0], 1);
                }
            }

            // Both flags are required. Firmware 6 below revision 5 gets 2 on Report20, others get
            // 0, and Report18 gets 10. Otherwise only Report18 is written, with 0.
            if ((productInfo.ExtraFlags).HasFlag(DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.CAN_HOLDOFF) &&
                (productInfo.PDFInfo.PDFExtraFlags).HasFlag(DraveFen.SDK.DraveFenIO.PDF_EXTRA_FLAGS.PRIORITISE_COMS))
            {                
                if (FirmwareVersion == 6 && RevisionMajor < 5)
                {
                    write_report(usbReportDef.Report20_OutEndPoint[0], 2);
                }
                else
                {
                    write_report(usbReportDef.Report20_OutEndPoint[0], 0);
                }
                write_report(usbReportDef.Report18_OutEndPoint[0], 10);
            }
            else
            {
                write_report(usbReportDef.Report18_OutEndPoint[0], 0);
            }

            // When the top bit is set it is cleared (200 becomes 72), and the two checksum bytes
            // of BuildStartCommand go to the Report23 address and the next one.
            byte valW = RawData[Convert.ToInt32(usbReportDef.Report8_InEndPoint[0])];
            if (valW > 127)
            {
                valW = (byte)(valW - 128);
                write_report(usbReportDef.Report8_InEndPoint[0], valW);
                byte[] data = ByteConverter.GetChecksumBytes(BuildStartCommand(usbReportDef, true).ToArray());

                write_report(usbReportDef.Report23_OutEndPoint[0], data[0]);
                write_report(usbReportDef.Report23_OutEndPoint[0] + 1, data[1]);
            }
            // The length guard keeps the ReportB address from indexing past RawData. The same
            // top-bit handling then stores the BuildReadCommand checksum at Report25 and the next
            // address.
            if (RawData.Count > usbReportDef.ReportB_InEndPoint[0])
            {
                var valX = RawData[Convert.ToInt32(usbReportDef.ReportB_InEndPoint[0])];
                if (valX > 127)
                {
                    valX = (byte)(valX - 128);
                    write_report(usbReportDef.ReportB_InEndPoint[0], valX);
                    byte[] data = ByteConverter.GetChecksumBytes(BuildReadCommand(usbReportDef, true).ToArray());

                    write_report(usbReportDef.Report25_OutEndPoint[0], data[0]);
                    write_report(usbReportDef.Report25_OutEndPoint[0] + 1, data[1]);
                }
            }
            ErrorCode = Disconnect(usbReportDef, productInfo, dravefenHandle);
            var seed = new List<byte>(6);
            // For DATE_TIME starts, NextStart is moved on productInfo itself to at least 10
            // seconds from now, then encoded as six bytes, year minus 2000 through second.
            // Convert.ToByte throws for years outside 2000 to 2255.
            if (productInfo.StartMethod == DraveFen.SDK.DraveFenIO.START_METHOD.DATE_TIME)
            {
                if (productInfo.NextStart < DateTime.UtcNow + new TimeSpan( 0, 0, 10))
                {
                    productInfo.NextStart = DateTime.UtcNow + new TimeSpan(0, 0, 10);
                }
                seed.Add(Convert.ToByte(productInfo.NextStart.Year - 2000));
                seed.Add(Convert.ToByte(productInfo.NextStart.Month));
                seed.Add(Convert.ToByte(productInfo.NextStart.Day));
                seed.Add(Convert.ToByte(productInfo.NextStart.Hour));
                seed.Add(Convert.ToByte(productInfo.NextStart.Minute));
                seed.Add(Convert.ToByte(productInfo.NextStart.Second));
            }
            else
            {
                // Other start methods send six zero bytes in the start-time slot.
                seed.AddRange(new byte[6]);
            }

            write_data(usbReportDef.Report17_OutEndPoint[0], seed.ToArray());

            // The list grows to twelve bytes, the start time followed by the current UTC time, and
            // all twelve go to Report0E.
            seed.Add(Convert.ToByte(DateTime.UtcNow.Year - 2000));
            seed.Add(Convert.ToByte(DateTime.UtcNow.Month));
            seed.Add(Convert.ToByte(DateTime.UtcNow.Day));
            seed.Add(Convert.ToByte(DateTime.UtcNow.Hour));
            seed.Add(Convert.ToByte(DateTime.UtcNow.Minute));
            seed.Add(Convert.ToByte(DateTime.UtcNow.Second));

            write_data(usbReportDef.Report0E_OutEndPoint[0], seed.ToArray());

            // The checksum is computed after every other value is staged, so it covers the final
            // image.
            write_data(usbReportDef.Report10_InEndPoint[0], ComputeChecksum(usbReportDef, true), false);

            // Timeouts are set before the staged blocks are sent. A send failure sets the detail
            // text and skips the header write.
            dravefenHandle.Channel.SetTimeouts(true);
            ErrorCode = WriteChangedBlocks(dravefenHandle.Channel, usbReportDef);
            if (ErrorCode != DraveFen.SDK.DraveFenIO.ERROR_CODES.USB_OK)
            {
                dravefenHandle.ErrorDetails = ResourceStrings.GetString(3151);
                return ErrorCode;
            }
            ErrorCode = WriteDeviceHeader(usbReportDef, productInfo, dravefenHandle);

            return ErrorCode;
        }


        /// <summary>
        /// Sends the current UTC time as six bytes (year minus 2000 first) to the clock address.
        /// Only if that succeeds does it send the single byte 0x21 to the Report8 out address. It
        /// returns the first failure or the second call's result.
        /// </summary>
        internal override DraveFen.SDK.DraveFenIO.ERROR_CODES WriteDeviceHeader(FirmwareProfile usbReportDef, DraveFen.SDK.DraveFenIO.ProductInfo productInfo, DraveFen.SDK.DraveFenIO.DraveFenHandle dravefenHandle)
        {
            var seed = new List<byte>(6);
            seed.Add(Convert.ToByte(DateTime.UtcNow.Year - 2000));
            seed.Add(Convert.ToByte(DateTime.UtcNow.Month));
            seed.Add(Convert.ToByte(DateTime.UtcNow.Day));
            seed.Add(Convert.ToByte(DateTime.UtcNow.Hour));
            seed.Add(Convert.ToByte(DateTime.UtcNow.Minute));
            seed.Add(Convert.ToByte(DateTime.UtcNow.Second));
            ErrorCode = dravefenHandle.Channel.WriteCommand(
                usbReportDef.ReportClock_OutEndPoint[0],
                seed,
                ReadMode.Continuous,
                2);

            if (ErrorCode == DraveFen.SDK.DraveFenIO.ERROR_CODES.USB_OK)
            {
                seed.Clear();
                seed.Add(0x21);

                ErrorCode = dravefenHandle.Channel.WriteCommand(
                    usbReportDef.Report8_OutEndPoint[0],
                    seed,
                    ReadMode.Continuous,
                    2);
            }

            return ErrorCode;
        }

        protected override int EstimateBatteryLevel(FirmwareProfile usbReportDef, DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
        {
            // The raw byte is scaled by ten and by Battery, then divided by 1000 and 0.713. For
            // example, raw 100 with Battery 100 gives 100000/1000/0.713 ≈ 140.25, returned as 140.
            double voltage = Convert.ToInt32(RawData[Convert.ToInt32(usbReportDef.Report16_InEndPoint[0])] * 10) * productInfo.Battery / 1000.0 / 0.713;

            DateTime batterytime = DecodeDate(ByteConverter.ToUInt32(GetByteRange(usbReportDef.Report18_InEndPoint[0],
                usbReportDef.Report18_InEndPoint[1], RawData)));
            // The stored date is tried unswapped first, then byte-swapped. It is used only to
            // decide whether the 255 cap below applies.
            if (batterytime == DateTime.MinValue || batterytime > DateTime.UtcNow + TimeSpan.FromDays(1))
            {
                batterytime = DecodeDate(ByteConverter.ToUInt32(ByteConverter.SwapBytes(GetByteRange(usbReportDef.Report18_InEndPoint[0],
                    usbReportDef.Report18_InEndPoint[1], RawData))));
            }
            if (batterytime == DateTime.MinValue || batterytime > DateTime.UtcNow + TimeSpan.FromDays(1))
            {
                // The 255 cap applies only when neither byte order gives a usable date; otherwise
                // there is no upper limit.
                if (voltage > 255)
                {
                    voltage = 255;
                }
            }

            // Negative results are clamped to 0 before rounding with Convert.ToInt32.
            if (voltage < 0)
            {
                voltage = 0;
            }

            return Convert.ToInt32(voltage);
        }

        internal override DateTime GetBaseDate(FirmwareProfile usbReportDef)
        {
            // An all-zero Report13 field means no base date, and MinValue is returned.
            if (ByteConverter.ToUInt32(GetByteRange(usbReportDef.Report13_InEndPoint[0], usbReportDef.Report13_InEndPoint[1], RawData)) == 0)
            {
                return DateTime.MinValue;
            }
            // Report13 is read byte-swapped first, falling back to the unswapped Report18 field.
            // If both fail, the local current time is returned.
            DateTime batterytime = DecodeDate(ByteConverter.ToUInt32(ByteConverter.SwapBytes(GetByteRange(usbReportDef.Report13_InEndPoint[0],
                usbReportDef.Report13_InEndPoint[1], RawData))));
            if (batterytime == DateTime.MinValue || batterytime > DateTime.UtcNow + TimeSpan.FromDays(1))
            {
                batterytime = DecodeDate(ByteConverter.ToUInt32(GetByteRange(usbReportDef.Report18_InEndPoint[0],
                    usbReportDef.Report18_InEndPoint[1], RawData)));
            }
            if (batterytime == DateTime.MinValue || batterytime > DateTime.UtcNow + TimeSpan.FromDays(1))
            {
                return DateTime.Now;
            }
            return batterytime;
        }
    }
}
