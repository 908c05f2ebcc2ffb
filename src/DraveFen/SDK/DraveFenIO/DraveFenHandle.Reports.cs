/*
 * These three operations on the partial device handle talk to an attached device through Channel
 * and Device, and each records its outcome in the shared ErrorCode field. BuildReport compares
 * stored alarm and calibration words with freshly computed ones, writes the new values and returns
 * a text log of old and new hex values. LoadSensorReadings fills productInfo.Readings with one
 * reading per ADC step across the calibration range, for firmware 1 to 8. ReadDeviceProperties
 * fetches an attribute table over the file channel and appends its name/value pairs to a list.
 * BuildReport and LoadSensorReadings first call CheckAccess and reload product info when Device is
 * null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System;
using Devices;
namespace DraveFen.SDK.DraveFenIO
{
    public partial class DraveFenHandle : BaseObject, IDisposable
    {
        /// <summary>
        /// Always returns a string. A failed access or product-info read returns only the error
        /// code's name. A failed write returns the log built so far plus a failure text. Otherwise
        /// it returns the whole log plus a closing text. Firmware 9 to 11 stages blocks and writes
        /// them together at the end; other firmware writes each value at once.
        /// </summary>
        internal string BuildReport()
        {
            // The access check must pass before any device I/O; any other code ends the report
            // with that code's name.
            ErrorCode = CheckAccess(false);

            if (ErrorCode != ERROR_CODES.SUCCESS)
                return ErrorCode.ToString();

            //get the device info
            if (Device == null)
            {
                ProductInfo productInfo = new ProductInfo();

                // A CALIBRATION result is tolerated, so a device whose product info loads with a
                // calibration problem still gets a report. The local productInfo is not used
                // afterwards; only the returned code matters here.
                ErrorCode = ReadProductInfoLogged(ref productInfo, CurrentScale, false);

                if (ErrorCode != ERROR_CODES.SUCCESS && ErrorCode != ERROR_CODES.CALIBRATION)
                    return ErrorCode.ToString();
            }
            // This can run right after the block above, giving a second read when the product type
            // is still unknown.
            if (Product.DeviceType == DEVICE_TYPE.UNKNOWN)
            {
                ProductInfo productInfo = new ProductInfo();

                ErrorCode = ReadProductInfoLogged(ref productInfo, CurrentScale, false);

                if (ErrorCode != ERROR_CODES.SUCCESS)
                {
                    if (ErrorCode != ERROR_CODES.CALIBRATION)
                        return ErrorCode.ToString();
                }
            }
            //we need to check the cross reference
            if (Device.FirmwareVersion > 8)
            {
                // Only firmware 9 to 11 resets PendingData to a copy of RawData. Clearing first
                // leaves no stale bytes before the StageBlock calls below.
                if (Device.FirmwareVersion < 12)
                {
                    Device.PendingData.Clear();
                    Device.PendingData.AddRange(Device.RawData);
                }
            }
            //set up the temp alarm high data
            byte[] thigh = ByteConverter.SwapBytes(Device.ReadResponse(FirmwareInfo, false).ToArray());

            //convert the temperature alarm high and low points
            byte[] tup = new byte[2];
            // tlow is scratch space for the old humidity or calibration word in the firmware 8 and
            // 12 sections.
            byte[] tlow = new byte[2];

            //high
            tup[0] = Device.RawData[Convert.ToInt32(FirmwareInfo.AlarmHighAddress[0])];
            // The stored high alarm is the two RawData bytes at AlarmHighAddress[0] and the next
            // address; an address of 0x10 reads bytes 0x10 and 0x11.
            tup[1] = Device.RawData[Convert.ToInt32(FirmwareInfo.AlarmHighAddress[0] + 1)];
            //write the configuration
            List<byte> config = new List<byte>(2);
            // config starts as the new high value, the byte-swapped ReadResponse result, and is
            // written to the high alarm address.
            config.AddRange(thigh);
            // Each section of the log shows the stored value first, then the new value, in hex.
            string message = ResourceStrings.GetString(4289) + ByteConverter.NewLine() + ByteConverter.NewLine();
            message += ResourceStrings.GetString(4322) + ByteConverter.ToHexString(tup, true) + ByteConverter.NewLine() + ResourceStrings.GetString(4385) + ByteConverter.ToHexString(thigh.ToArray(), true);

            // Firmware outside 9 to 11 writes at once, and a failed write ends the report.
            // Firmware 9 to 11 only stages the block here.
            if (Device.FirmwareVersion < 9 || Device.FirmwareVersion > 11)
            {

                if (Channel.WriteCommand(FirmwareInfo.AlarmHighAddress[0], config, ReadMode.Single, 2) != ERROR_CODES.SUCCESS)
                    return message + ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(4438);
            }
            else
            {
                Device.StageBlock(FirmwareInfo.AlarmHighAddress[0], config.ToArray());
            }

            // config is replaced by the GetDeviceData result. Bytes 0–1 are only logged, while
            // bytes 2–3 are logged and written to the low alarm address, so at least four bytes
            // are expected.
            config = Device.GetDeviceData(FirmwareInfo);

            message += ByteConverter.NewLine() + ByteConverter.NewLine() +
                 ResourceStrings.GetString(4483) + ByteConverter.ToHexString(config.GetRange(0, 2).ToArray(), true)
                 + ByteConverter.NewLine() + ResourceStrings.GetString(4546) + ByteConverter.ToHexString(config.GetRange(2, 2).ToArray(), true);

            if (Device.FirmwareVersion < 9 || Device.FirmwareVersion > 11)
            {
                // Only bytes 2–3 of config go to the low alarm address.
                if (Channel.WriteCommand(FirmwareInfo.AlarmLowAddress[0], config.GetRange(2, 2), ReadMode.Single, 2) != ERROR_CODES.SUCCESS)
                    return message + ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(4438);
            }
            else
            {
                Device.StageBlock(FirmwareInfo.AlarmLowAddress[0], config.GetRange(2, 2).ToArray());
            }

            // The secondary and calibration section needs at least eight bytes. A list of fewer
            // than eight bytes skips it and ends the report after the low alarm.
            if (config.Count > 7)
            {
                //check the model and the high / low valid
                if (Device.DeviceModel == DEVICE_TYPE.HAXO8)
                {
                    // For HAXO8 devices, bytes 4–5 and 6–7 are logged and bytes 6–7 go to
                    // HaxoLimitAddress. That write is immediate for every firmware version, with
                    // no staging branch.
                    message += ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(4599) + ByteConverter.ToHexString(config.GetRange(4, 2).ToArray(), true)
                            + ByteConverter.NewLine() + ResourceStrings.GetString(4662) + ByteConverter.ToHexString(config.GetRange(6, 2).ToArray(), true);

                    if (Channel.WriteCommand(FirmwareInfo.HaxoLimitAddress[0], config.GetRange(6, 2), ReadMode.Single, 2) != ERROR_CODES.SUCCESS)
                        return message + ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(4438);
                }
                else
                {
                    // Other models log the same two byte pairs under different labels and send
                    // bytes 6–7 to SecondaryLimitAddress, using the same write-or-stage split as
                    // the alarms.
                    message += ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(4715)
                        + ByteConverter.ToHexString(config.GetRange(4, 2).ToArray(), true)
                        + ByteConverter.NewLine() + ResourceStrings.GetString(4780)
                        + ByteConverter.ToHexString(config.GetRange(6, 2).ToArray(), true);

                    if (Device.FirmwareVersion < 9 || Device.FirmwareVersion > 11)
                    {
                        if (Channel.WriteCommand(FirmwareInfo.SecondaryLimitAddress[0], config.GetRange(6, 2), ReadMode.Single, 2) != ERROR_CODES.SUCCESS)
                            return message + ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(4438);
                    }
                    else
                    {
                        Device.StageBlock(FirmwareInfo.SecondaryLimitAddress[0], config.GetRange(6, 2).ToArray());
                    }
                }

                // Firmware 8 only: config is rebuilt from BuildPayload and written at once, since
                // 8 is outside the staging range. The stored word comes from
                // HumidityCalibrationAddress.
                if (Device.FirmwareVersion == 8)
                {
                    //we need to write out the humidity calibration configurations
                    config.Clear();
                    config.AddRange(Device.BuildPayload(FirmwareInfo, false));
                    tlow[0] = Device.RawData[Convert.ToInt32(FirmwareInfo.HumidityCalibrationAddress[0])];
                    tlow[1] = Device.RawData[Convert.ToInt32(FirmwareInfo.HumidityCalibrationAddress[0] + 1)];

                    message += ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(4835) + ByteConverter.ToHexString(tlow, true)
                        + ByteConverter.NewLine() + ResourceStrings.GetString(4898) + ByteConverter.ToHexString(config.ToArray(), true);

                    if (Channel.WriteCommand(FirmwareInfo.HumidityCalibrationAddress[0], config, ReadMode.Single, 2) != ERROR_CODES.SUCCESS)
                        return message + ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(4438);
                }
                // Firmware 12 only: two calibration words, in and out, are handled in turn. Each
                // new value is the byte-swapped result of BuildReadCommand or BuildWriteCommand,
                // and each is written at once. Like the firmware 8 section, this runs only when
                // config held at least eight bytes.
                if (Device.FirmwareVersion == 12)
                {
                    //we need to write out the humidity calibration configurations
                    config.Clear();
                    config.AddRange(ByteConverter.SwapBytes(Device.BuildReadCommand(FirmwareInfo, false).ToArray()));
                    tlow[0] = Device.RawData[Convert.ToInt32(FirmwareInfo.CalibrationInAddress[0])];
                    tlow[1] = Device.RawData[Convert.ToInt32(FirmwareInfo.CalibrationInAddress[0] + 1)];

                    message += ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(4951) + ByteConverter.ToHexString(tlow, true)
                        + ByteConverter.NewLine() + ResourceStrings.GetString(5016) + ByteConverter.ToHexString(config.ToArray(), true);

                    // If the in-point write fails, the report ends before the out point is
                    // touched.
                    if (Channel.WriteCommand(FirmwareInfo.CalibrationInAddress[0], config, ReadMode.Single, 2) != ERROR_CODES.SUCCESS)
                        return message + ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(4438);

                    //the out point
                    config.Clear();
                    config.AddRange(ByteConverter.SwapBytes(Device.BuildWriteCommand(FirmwareInfo, false).ToArray()));
                    tlow[0] = Device.RawData[Convert.ToInt32(FirmwareInfo.CalibrationOutAddress[0])];
                    tlow[1] = Device.RawData[Convert.ToInt32(FirmwareInfo.CalibrationOutAddress[0] + 1)];

                    message += ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(5071) + ByteConverter.ToHexString(tlow, true)
                        + ByteConverter.NewLine() + ResourceStrings.GetString(5134) + ByteConverter.ToHexString(config.ToArray(), true);

                    // The out point is written only after the in point succeeded, reusing config
                    // and tlow.
                    if (Channel.WriteCommand(FirmwareInfo.CalibrationOutAddress[0], config, ReadMode.Single, 2) != ERROR_CODES.SUCCESS)
                        return message + ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(4438);
                }
            }

            // Firmware 9 to 11 flushes the staged blocks through WriteChangedBlocks, and its
            // result is appended to the log as text.
            if (Device.FirmwareVersion > 8)
            {
                if (Device.FirmwareVersion < 12)
                {
                    return message + ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(5187) + Device.WriteChangedBlocks(Channel, FirmwareInfo);
                }
            }

            // All other firmware ends with the fixed closing text.
            return message + ByteConverter.NewLine() + ByteConverter.NewLine() + ResourceStrings.GetString(5216);
        }
        /// <summary>
        /// For firmware 1 to 8 it replaces productInfo.Readings with readings for consecutive ADC
        /// values. For firmware 0 or 9 and above, productInfo changes only if Device was null and
        /// product info was reloaded. Returns the last ErrorCode.
        /// </summary>
        internal ERROR_CODES LoadSensorReadings(ref ProductInfo productInfo, SENSOR_SCALE scale = SENSOR_SCALE.CELSIUS)
        {
            ErrorCode = CheckAccess(false);

            if (ErrorCode != ERROR_CODES.SUCCESS)
                return ErrorCode;

            //get the device info
            if (Device == null)
            {
                // The caller's productInfo is replaced through the ref parameter before the
                // reload.
                productInfo = new ProductInfo();

                ErrorCode = ReadProductInfoLogged(ref productInfo, CurrentScale, false);

                if (ErrorCode != ERROR_CODES.SUCCESS && ErrorCode != ERROR_CODES.CALIBRATION)
                    return ErrorCode;
            }

            if (Device.FirmwareVersion != 0)
            {
                if (Device.FirmwareVersion < 9)
                {
                    // The product type is re-read only on this firmware path; a CALIBRATION result
                    // is tolerated as in BuildReport.
                    if (Product.DeviceType == DEVICE_TYPE.UNKNOWN)
                    {
                        productInfo = new ProductInfo();
                        ErrorCode = ReadProductInfoLogged(ref productInfo, CurrentScale, false);
                        if (ErrorCode != ERROR_CODES.SUCCESS)
                        {
                            if (ErrorCode != ERROR_CODES.CALIBRATION)
                                return ErrorCode;
                        }
                    }

                    // counter is the number of readings to take, and startcounter is the first ADC
                    // value.
                    int counter = 0;
                    ushort startcounter = 0;

                    if (Device.FirmwareVersion == 2)
                    {
                        // Firmware 2 uses a fixed range: x runs 0 to 16380, giving ADC values 1
                        // through 16381.
                        startcounter = 1; counter = 16381;
                    }
                    else if (Device.FirmwareVersion < 5)
                    {
                        int a = Device.CalibrationSets[0].LegacyPoints.Count;
                        // Firmware 1, 3 and 4 span the legacy points. The count is last ADC minus
                        // first, so the last point itself is left out: points at 100 and 400 give
                        // 300 readings, for ADC 100 to 399.
                        counter = Convert.ToInt32(Device.CalibrationSets[0].LegacyPoints[a - 1].ADC - Device.CalibrationSets[0].LegacyPoints[0].ADC);

                        startcounter = Device.CalibrationSets[0].LegacyPoints[0].ADC;
                    }
                    else
                    {
                        int a = Device.CalibrationSets[0].ConversionTable.ConversionPoints.Count;
                        // Firmware 5 to 8 derive the same range from the conversion table's first
                        // and last ADCValue.
                        counter = Convert.ToInt32(Device.CalibrationSets[0].ConversionTable.ConversionPoints[a - 1].ADCValue - Device.CalibrationSets[0].ConversionTable.ConversionPoints[0].ADCValue);

                        startcounter = Device.CalibrationSets[0].ConversionTable.ConversionPoints[0].ADCValue;
                    }

                    //lets setup our temperature datastructure
                    productInfo.Readings = new List<SensorReading>();

                    // Any exception from GetSensorReading stops the loop and sets
                    // CALIBRATION_PARAMETER. The readings collected before it stay in the list.
                    try
                    {
                        for (int x = 0; x < counter; x++)
                        {
                            // The sum is cast to ushort, so values above 65535 wrap around to 0.
                            productInfo.Readings.Add(Device.GetSensorReading(0, READING_ATTRIBUTES.NONE, ref productInfo, (ushort)(startcounter + x)));
                        }
                    }
                    catch
                    {
                        ErrorCode = ERROR_CODES.CALIBRATION_PARAMETER;
                    }

                }
            }

            // On success this is the code left by CheckAccess or the last product-info read.
            return ErrorCode;
        }
        /// <summary>
        /// Results are appended to properties; existing entries are kept and a null list is
        /// replaced with a new one. Entries alternate name, value.
        /// </summary>
        internal ERROR_CODES ReadDeviceProperties(ref List<string> properties)
        {
            if (properties == null)
                properties = new List<string>();

            // Interface is refreshed by reference first, and any failure returns before the device
            // is contacted.
            ErrorCode = ReadInterfaceInfo(ref Interface);

            if (ErrorCode != ERROR_CODES.SUCCESS)
                return ErrorCode;

            Thread.Sleep(20);

            try
            {
                List<byte> packet = PacketBuilder.CreateApiModeRequest();

                // The exchange goes ahead only when the channel reports firmware 7, or when a
                // device with firmware 8 is present. Otherwise it returns DEVICE_CONFIGURATION
                // without storing it in ErrorCode.
                if (Channel.FirmwareVersion != 7)
                {
                    if (Device == null || Device.FirmwareVersion != 8)
                        return ERROR_CODES.DEVICE_CONFIGURATION;
                }

                if (FirmwareInfo == null)
                {
                    bool fake = true;
                    // When no profile is loaded, a FirmwareProfile is built here so that
                    // FileChannelAddress is available for the transfers below.
                    FirmwareInfo = new FirmwareProfile(247, 0, ref fake, 255);
                }

                //enable the api mode
                if (Channel.FirmwareVersion == 7)
                {
                    // API mode is enabled only on channel firmware 7; the device-firmware-8 path
                    // goes straight to the size request.
                    TransferData(1, (int)FirmwareInfo.FileChannelAddress[0], packet, 0, false);
                }

                //request the file size
                packet = PacketBuilder.CreateFileSizeRequest();

                byte[] send = TransferData(1, (int)FirmwareInfo.FileChannelAddress[0], packet, 0, true);

                // The loop polls for about three seconds, replacing packet with a 7-byte read
                // every 800 ms, which usually means four reads. Only the last response is examined
                // afterwards.
                DateTime timeout = DateTime.UtcNow + TimeSpan.FromSeconds(3);

                while (DateTime.UtcNow < timeout)
                {
                    Thread.Sleep(800);

                    packet.Clear();

                    packet.AddRange(TransferData(1, (int)FirmwareInfo.FileChannelAddress[0], null, 7, true));
                }

                // A valid size reply has more than six bytes with 26 in byte 1. Bytes 2–5 hold the
                // size, reversed before conversion. Only sizes from 4 to 65534 are accepted.
                if (packet.Count > 6)
                {
                    if (packet[1] == 26)
                    {
                        uint tableSize = ByteConverter.ToUInt32(ByteConverter.ReverseBytes(packet.GetRange(2, 4).ToArray()));
                        if (tableSize > 3 && tableSize < 65535)
                        {
                            //request the table of attributes
                            packet.Clear();
                            // The table is requested with its exact size; a reply of any other
                            // length sets COMMS_ERROR with Alarm7 as details.
                            packet.AddRange(TransferData(9, 0, null, (int)tableSize, true));

                            if (!(packet.Count == tableSize))
                            {
                                ErrorCode = ERROR_CODES.COMMS_ERROR;
                                ErrorDetails = AlarmCode.Alarm7.ToString();
                                return ErrorCode;
                            }

                            // Fields are read in pairs, name then value; with an odd field count,
                            // the last field is ignored.
                            List<byte[]> fields = ByteConverter.SplitFields(packet.ToArray(), 0);

                            for (int x = 0; x < fields.Count / 2; x++)
                            {
                                try
                                {
                                    // The value must parse as an Int16 (−32768 to 32767), or the
                                    // pair is skipped: "12" is kept, while "abc" or "40000" are
                                    // not.
                                    Convert.ToInt16(Encoding.ASCII.GetString(fields[x * 2 + 1]));
                                }
                                catch
                                {
                                    continue;
                                }

                                string a = Encoding.ASCII.GetString(fields[x * 2]);

                                // The check covers the whole list, values included, so a name that
                                // matches an earlier name or stored value is skipped.
                                if (!properties.Contains(a))
                                {
                                    properties.Add(a);
                                    properties.Add(Encoding.ASCII.GetString(fields[x * 2 + 1]));
                                }
                            }

                            ErrorCode = ERROR_CODES.SUCCESS;
                        }
                        else
                            ErrorCode = ERROR_CODES.ACCESS_COMMS;
                    }
                    else
                        ErrorCode = ERROR_CODES.ACCESS_COMMS;
                }
                else
                    ErrorCode = ERROR_CODES.ACCESS_COMMS;
            }
            catch
            {
                // Any exception, including one from TransferData, maps to ACCESS_COMMS; the
                // earlier DEVICE_CONFIGURATION and COMMS_ERROR returns bypass this.
                ErrorCode = ERROR_CODES.ACCESS_COMMS;
            }

            return ErrorCode;
        }
    }
}
