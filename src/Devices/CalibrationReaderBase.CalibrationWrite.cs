/*
 * Writes calibration and raw memory into a connected logger by editing the in-memory image
 * `RawData` through `SetWord`/`SetByte`, then sending the edited blocks with `WriteChangedBlocks`.
 * `WriteCalibration` first checks that the calibration matches the logger's firmware and stops
 * logging. It then fills, section by section, the temperature calibration points, the temperature
 * correction bank, the conversion set and, on firmware 2 only, the humidity tables. The check
 * words are refreshed and the write happens only if a section set `changed`. `WriteMemory` reloads
 * the image from the device, queues the product's bytes in `PendingData` and writes them,
 * optionally followed by `WriteRegisters`, which copies the register span back to the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using FTD2XX_NET;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    abstract internal partial class CalibrationReaderBase : DeviceBase
    {
        #region Set Product Calibration
        /// <summary>
        /// Set Product Calibration
        /// </summary>
        /// <param name="profile">register address map of the device</param>
        /// <param name="calibration">product wide calibration to write</param>
        /// <param name="handle">the logger handle</param>
        /// <returns>error codes</returns>
        internal DraveFen.SDK.DraveFenIO.ERROR_CODES WriteCalibration(
            FirmwareProfile profile, ProductCalibration calibration
            , DraveFenHandle handle)
        {
            // Stays 0 unless corrections are supplied and at least one of them is non-zero; it
            // becomes the count byte at the start of the correction bank.
            byte correctionCount = 0; // track the number of corrections
            byte humidityCalVersion = calibration.HumCalVersion;
            // Only the low nibble of the point-count register holds the number of points, because
            // the high nibble carries flags (see the 0x90 below); a register holding 0x93 gives 3
            // points.
            byte numberOfCalibrationPoints = (byte)(RawData[Convert.ToInt32(
                profile.CalPointCountRegister[0])] & 0x0F);
            // The correction bank sits directly after the calibration points, 4 bytes per point,
            // so with 3 points it starts at CalPointsRegister[0] + 12.
            UInt32 correctionAddress = Convert.ToUInt32(profile
                .CalPointsRegister[0] + 
                (numberOfCalibrationPoints * 4));
            // The first element reflects the bank's current count byte; it is tested later to
            // decide whether existing corrections must be cleared when none are supplied.
            byte[] correctionFlags = ByteConverter.
                ToBytes(RawData[Convert.ToInt32(correctionAddress)]);

            // Each correction slot takes 3 bytes (2-byte temperature, 1-byte correction) after a
            // 2-byte header of count and install key; firmware 5 has room for only 4 slots.
            int maxNumberOfCorrections = 5;

            bool changed = false;

            // A calibration read from a logger with different firmware is rejected before anything
            // is stopped or written.
            if (calibration.FirmwareVersion != FirmwareVersion)
            {
                return DraveFen.SDK.DraveFenIO.ERROR_CODES.DIFF_LOGGER_TYPES;
            }

            if (FirmwareVersion == 5)
            {
                maxNumberOfCorrections = 4;
            }

            if (FirmwareVersion == 2)
            {
                // Firmware 2 keeps its correction bank at a fixed register instead of after the
                // calibration points, so the address and the current count byte are re-read from
                // there.
                correctionAddress = profile.LegacyCorrectionRegister[0];
                correctionFlags = ByteConverter.
                    ToBytes(RawData[Convert.ToInt32(correctionAddress)]);
            }

            #region get calibration

            // Logging is stopped before any byte of the image is edited.
            DraveFen.SDK.DraveFenIO.ERROR_CODES result = StopLogging(handle.Channel,
                profile, false);
            #endregion

            #region Calibration ADC values
            // An empty point list leaves the calibration points untouched.
            if (calibration.CalSetTemperature.Count > 0)
            {
                // Firmware 2 has no writable temperature point table here, so supplied points are
                // ignored for it.
                if (FirmwareVersion != 2)
                {
                    //Number of calibration points read from the device should be populated and 
                    //cannot be changed.
                    if (calibration.CalSetTemperature.Count != numberOfCalibrationPoints)
                    {
                        // No byte of the image has been changed yet when this error returns, so
                        // the logger keeps its previous calibration.
                        handle.ErrorDetails =
                            ResourceStrings.GetString(8397); 
                        return DraveFen.SDK.DraveFenIO.ERROR_CODES.CALIBRATION_PARAMETER;
                    }

                    //convert values if necessary
                    if (calibration.CalibrationScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT)
                    {
                        // Items are converted in place, so the caller's calibration object holds
                        // Fahrenheit values after this call.
                        foreach (CalibrationItem item in calibration.CalSetTemperature)
                        {
                            item.Temperature = SensorMath.ConvertTemperature(item.Temperature
                                , calibration.CalibrationScale,
                                DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3);
                        }
                    }


                    // Point i occupies 4 bytes at CalPointsRegister[0] + 4i: the ADC word at +0
                    // and the reference temperature in tenths of a degree at +2. For example, 72.5
                    // °F is stored as 725. Convert.ToInt16 rounds to the nearest whole value and
                    // throws OverflowException for temperatures beyond about ±3276.7.
                    for (int i = 0; i < calibration.CalSetTemperature.Count; i++)
                    {
                        //ADC Values
                        SetWord(
                         (uint)(profile.CalPointsRegister[0]
                        + ((i) * 4)), calibration.CalSetTemperature[i].ADC, false);

                        //reference temperatures
                        SetWord(
                           (uint)((profile.CalPointsRegister[0]
                        + 2) + ((i) * 4)),
                        ByteConverter.FromInt16(Convert.ToInt16(calibration.CalSetTemperature[i].Temperature * 10)), false);
                    }


                    // Firmware 5 adds further fields; the ADC count is written only when it is
                    // positive, but the two battery bytes are always written.
                    if (FirmwareVersion == 5)
                    {
                        //ADC Number of Calibration Points
                        if (calibration.ADCCalCount > 0)
                        {
                            SetWord(profile.AdcCalCountRegister[0],
                                ByteConverter.ToWord(calibration.ADCCalCount, false));
                        }
                        //Battery temperature coefficient
                        SetByte(profile.BatteryTempcoRegister[0], calibration.BattCalTempco);

                        //Battery resistance compensation count
                        SetByte(profile.BatteryCalCountRegister[0], calibration.BattCalCount);

                    }


                    // Setting this makes the final check-word update and block write run.
                    changed = true;
                }
            }

            #endregion

            #region Temperature Corrections

            // An empty correction list takes the else branch, which may clear corrections already
            // on the device.
            if (calibration.CorrectionsTemperature.Count > 0)
            {
                bool hasNonZeroCorrection = false;

                //check number of corrections doesnt exceed bank size
                if (calibration.CorrectionsTemperature.Count > maxNumberOfCorrections)
                {
                    // Points written above exist only in the image, and this return comes before
                    // `WriteChangedBlocks`, so nothing reaches the device.
                    handle.ErrorDetails =
                        ResourceStrings.GetString(8553); 
                    return DraveFen.SDK.DraveFenIO.ERROR_CODES.CALIBRATION_PARAMETER;
                }

                //convert if required
                if (calibration.CorrectionScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT)
                {
                    foreach (CorrectionItem item in calibration.CorrectionsTemperature)
                    {
                        item.Temperature = SensorMath.ConvertTemperature(item.Temperature
                            , calibration.CorrectionScale,
                            DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3);
                    }
                }

                // The loop covers the whole bank, not just the supplied items, so unused slots are
                // zeroed. Slot i puts its temperature word at correctionAddress + 2 + 3i and its
                // correction byte at + 4 + 3i; for i = 1 these are offsets 5 and 7.
                for (int i = 0; i < maxNumberOfCorrections; i++)
                {
                    if (calibration.CorrectionsTemperature.Count > i)
                    {
                        // Every supplied item assigns the same value; with 3 items it is 3 on each
                        // pass.
                        correctionCount = Convert.ToByte(0 + calibration.CorrectionsTemperature.Count)
                            ; //only need to set once

                        //correction temperature
                        SetWord(
                        (uint)((correctionAddress + 2) + ((i) * 3)),
                        ByteConverter.FromInt16(Convert.ToInt16(calibration
                                .CorrectionsTemperature[i].Temperature * 10)), false);

                        //CORRECTION VALUE
                        SetByte(
                        (uint)((correctionAddress + 4) + ((i) * 3)),
                        ByteConverter.ToSignedByte(Convert.ToInt16(calibration
                                .CorrectionsTemperature[i].Correction * 10)));

                        // A slot with both temperature and correction at zero does not count as an
                        // active correction.
                        if (calibration.CorrectionsTemperature[i].Temperature != 0 || 
                            calibration.CorrectionsTemperature[i].Correction != 0)
                        {
                            hasNonZeroCorrection = true;
                        }

                    }
                    else
                    {
                        SetWord(
                            (uint)((correctionAddress + 2) + ((i) * 3)), (UInt16)(0), false);
                        SetByte(
                            (uint)((correctionAddress + 4) + ((i) * 3)), (byte)(0));
                    }
                }

                if (hasNonZeroCorrection)
                { // only set to enabled if there is at least one point not zero,zero
                    // The point count was masked to its low nibble, so adding 0x90 sets the
                    // high-nibble flags cleanly; 3 points become 0x93. This byte is only written
                    // for firmware other than 2.
                    numberOfCalibrationPoints = Convert.ToByte(numberOfCalibrationPoints + 0x90);
                }
                else
                {
                    // When every supplied pair is zero, the slots are still written but the count
                    // byte is 0.
                    correctionCount = Convert.ToByte(0x00);
                }


                // The bank header is the count byte at the bank address, followed by the install
                // key byte.
                SetByte(correctionAddress, correctionCount);

                //InstallKey
                SetByte(correctionAddress + 1u, (byte)(calibration.InstallKey));

                // Firmware 2 has no calibration date or point-count register written here, so the
                // flagged count is dropped for it.
                if (FirmwareVersion != 2)
                {
                    //DateCalSetup
                    SetWord(profile.CalDateRegister[0], EncodeDate(DateTime.Now));
                    SetByte(profile.CalPointCountRegister[0], numberOfCalibrationPoints);
                }

                // Bit 0x40 is only sent to the logger for firmware 2, through the control register
                // near the end.
                humidityCalVersion |= 0x40; //mark temperature calibration exists

                //Calibration Check Byte
                SetWord(profile.CalCheckRegister[0],
                    ByteConverter.Checksum(BuildStartCommand(profile, true).ToArray()));
                changed = true;
            }
            else
            {
                // Clearing runs only if the device already reports a non-zero count byte;
                // otherwise nothing is written and `changed` stays as it was.
                if (correctionFlags[0] > 0)
                {
                    //clear all temperature corrections
                    for (int i = 0; i < maxNumberOfCorrections; i++)
                    {
                        SetWord(
                        (uint)((correctionAddress + 2) + ((i) * 3)), (UInt16)0, false);
                        SetByte(
                           (uint)((correctionAddress + 4) + ((i) * 3)), 0);
                    }

                    //tracks invalidation of these registers
                    SetByte(correctionAddress, 0);
                    SetByte(correctionAddress + 1u, 0);

                    // The calibration date is zeroed together with the bank, and 0x40 is still set
                    // to mark the temperature section as updated.
                    SetWord(profile.CalDateRegister[0], (UInt16)0, false);
                    humidityCalVersion |= 0x40;
                    changed = true;
                }
            }
            #endregion

            #region Conversion Set calibration
            // Conversion points are only written for firmware above 4; for older firmware a
            // supplied set is ignored without an error.
            if (calibration.ConversionSet.ConversionPoints.Count > 0)
            {
                if (this.FirmwareVersion > 4)
                {
                    //Number of calibration points read from the device should be populated and cannot be changed.
                    if (calibration.ConversionSet.ConversionPoints.Count !=
                        RawData[Convert.ToInt32(profile.ConversionPointCountRegister[0])])
                    {
                        // As with temperature points, the point count must equal the count byte
                        // already in the image.
                        handle.ErrorDetails = ResourceStrings.GetString(8604); 
                        return DraveFen.SDK.DraveFenIO.ERROR_CODES.CALIBRATION_PARAMETER;
                    }

                    for (int i = 0; i < calibration.ConversionSet.ConversionPoints.Count; i++)
                    {
                        // Firmware 6–8 and 12 or later take the byte-swapped word form; firmware 5
                        // and 9–11 use the plain form. Each point takes 2 bytes at
                        // ConversionPointsRegister[0] + 2i.
                        if ((!(this.FirmwareVersion >= 6 && this.FirmwareVersion <= 8))
                            && (!(this.FirmwareVersion >= 12)))
                        {
                            SetWord(
                                (uint)(profile.ConversionPointsRegister[0]
                            + (i * 2)), ByteConverter.ToWord(calibration.ConversionSet.ConversionPoints[i].ADCValue, false));
                        }
                        else
                        {
                            SetWord(
                                (uint)(profile.ConversionPointsRegister[0]
                            + (i * 2)), ByteConverter.ToWordSwapped(calibration.ConversionSet.ConversionPoints[i].ADCValue, false));
                        }
                    }

                    // A zero count leaves the stored conversion count unchanged.
                    if (calibration.ConversionCalCount > 0)
                    {
                        //Add the Conversion Cal Count to memory
                        SetWord(
                            profile.ConversionCalCountRegister[0],
                            ByteConverter.ToWord(calibration.ConversionCalCount, false));
                    }

                    //mark Conversion calibration exists
                    SetWord(
                    profile.ConversionCheckRegister[0],
                    ByteConverter.Checksum(BuildStopCommand(profile, true).ToArray()));
                    // The conversion check word is computed from the stop command built after the
                    // points are in the image, so it must come after them.
                    changed = true;
                }
            }
            #endregion

            #region humidity calibration
            // Humidity tables exist only for firmware 2. Each of the two sets is written only when
            // it has exactly three items (low, high, RH); any other count skips that set. The
            // table control byte, date and check word are written either way.
            if (this.FirmwareVersion == 2)
            {
                //Convert temperature if need be
                if (calibration.HumCalTempScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT)
                {
                    // Both reference temperatures are overwritten in the caller's object with the
                    // Fahrenheit values.
                    calibration.HumidityCalTemp1 = SensorMath.ConvertTemperature(
                        calibration.HumidityCalTemp1, calibration.HumCalTempScale,
                        DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3);

                    calibration.HumidityCalTemp2 = SensorMath.ConvertTemperature(
                        calibration.HumidityCalTemp2, calibration.HumCalTempScale,
                        DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3);
                }

                //Humidity CalSetHumidity1 calibration
                if (calibration.CalSetHumidity1.Count == 3)
                {
                    //Temp1
                    SetWord(
                     profile.HumidityCalTemp1Register[0], ByteConverter.FromInt16(Convert.ToInt16(
                        calibration.HumidityCalTemp1 * 10)), false);
                    //Humidity1Low ADC
                    SetWord(
                        profile.Humidity1LowAdcRegister[0], calibration.CalSetHumidity1[0].ADC
                        , false);
                    //Humidity1Low reference temperature
                    SetWord(
                        profile.Humidity1LowTempRegister[0], ByteConverter.FromInt16(Convert.ToInt16(
                                calibration.CalSetHumidity1[0].Temperature * 10)), false);
                    //Humidity1High ADC
                    SetWord(
                        profile.Humidity1HighAdcRegister[0], calibration.CalSetHumidity1[1].ADC
                        , false);
                    //Humidity1High reference temperature
                    SetWord(
                        profile.Humidity1HighTempRegister[0], ByteConverter.FromInt16(Convert.ToInt16(
                                calibration.CalSetHumidity1[1].Temperature * 10)), false);
                    //Humidity1RH ADC
                    SetWord(
                        profile.Humidity1RhAdcRegister[0], calibration.CalSetHumidity1[2].ADC
                        , false);
                    //Humidity1RH reference temperature
                    SetWord(
                        profile.Humidity1RhTempRegister[0], ByteConverter.FromInt16(Convert.ToInt16(
                                calibration.CalSetHumidity1[2].Temperature * 10)), false);
                }

                //Humidity CalSetHumidity2 calibration
                if (calibration.CalSetHumidity2.Count == 3)
                {
                    //Temp2
                    SetWord(
                        profile.HumidityCalTemp2Register[0], ByteConverter.FromInt16(Convert.ToInt16(
                                    calibration.HumidityCalTemp2 * 10)), false);
                    //Humidity2Low ADC
                    SetWord(
                        profile.Humidity2LowAdcRegister[0], calibration.CalSetHumidity2[0].ADC
                        , false);
                    //Humidity2Low reference temperature
                    SetWord(
                        profile.Humidity2LowTempRegister[0], ByteConverter.FromInt16(Convert.ToInt16(calibration
                                .CalSetHumidity2[0].Temperature * 10)), false);
                    //Humidity2High ADC
                    SetWord(
                        profile.Humidity2HighAdcRegister[0], calibration.CalSetHumidity2[1].ADC
                        , false);
                    //Humidity2High reference temperature  
                    SetWord(
                        profile.Humidity2HighTempRegister[0], ByteConverter.FromInt16(Convert.ToInt16(calibration
                                .CalSetHumidity2[1].Temperature * 10)), false);
                    //Humidity2RH ADC
                    SetWord(
                        profile.Humidity2RhAdcRegister[0], calibration.CalSetHumidity2[2].ADC
                        , false);
                    //Humidity2RH reference temperature
                    SetWord(
                        profile.Humidity2RhTempRegister[0], ByteConverter.FromInt16(Convert.ToInt16(calibration
                                .CalSetHumidity2[2].Temperature * 10)), false);
                }

                //Control
                SetByte(profile.TableControlRegister[0], calibration.TableControl); 
                //DateCalSetup
                SetWord(profile.HumidityCalDateRegister[0], EncodeDate(DateTime.Now));

                // Together with 0x40 above, this builds the control byte; a HumCalVersion of 0x01
                // with both sections becomes 0xC1.
                humidityCalVersion |= 0x80; //mark humidity calibration exists
                //Calibration Check Byte
                SetWord(profile.HumidityCheckRegister[0],
                    ByteConverter.Checksum(BuildStopCommand(profile, true).ToArray()));
                // Marks the image dirty even if neither humidity set had three items, because the
                // control byte, date and check word were still edited.
                changed = true;
            }

            #endregion

            //this part sends our packet to the device if something changed.
            if (changed)
            {
                // Only firmware 2 stores the combined version and flag byte in the calibration
                // control register.
                if (this.FirmwareVersion == 2)
                {
                    //CalControlByte added to our memory string.
                    SetByte(profile.CalControlRegister[0], humidityCalVersion);
                }
                //Calibration Check Byte
                SetWord(profile.CalCheckRegister[0],
                    ByteConverter.Checksum(BuildStartCommand(profile, true).ToArray()));

                // The calibration check word above is computed after every section, so it covers
                // the final image; the write result becomes `ErrorCode`.
                ErrorCode = WriteChangedBlocks(handle.Channel,
                    profile);
            }
            // When nothing changed, this returns whatever `ErrorCode` already held, not a result
            // from this call.
            return ErrorCode;
        }
        #endregion

        /// <summary>
        /// The base implementation does nothing; derived readers may override it.
        /// </summary>
        virtual protected void ApplyProductInfo(FirmwareProfile profile, ProductInfo productInfo, DraveFenHandle handle)
        {

        }

        internal DraveFen.SDK.DraveFenIO.ERROR_CODES WriteMemory(FirmwareProfile profile, RawProduct product, DraveFenHandle handle
            , bool includeRegisters)
        {
            // If the image is larger than the device memory, nothing is read or written and only
            // `ErrorCode` is set.
            if (product.Memory.Data.Count > MemorySize)
            {
                ErrorCode = DraveFen.SDK.DraveFenIO.ERROR_CODES.PARAMETER_OUT_OF_RANGE; 
            }
            else
            {
                DraveFen.SDK.DraveFenIO.ERROR_CODES result = StopLogging(handle.Channel, profile, false);
                // The old image is discarded and replaced with a fresh read sized to the product's
                // memory.
                RawData.Clear();
                // Firmware 9–11 fill the image through `EncodeRequest`; the others read records
                // from address 0 for the product's byte count.
                if ((FirmwareVersion > 8) && FirmwareVersion < 12)
                {
                    RawData = EncodeRequest(handle.Channel, product.Memory.Data.Count, profile);
                }
                else
                {
                    //READ RECORDED DATA
                    RawData = handle.Channel.ReadRecords(0x0000, (ushort)product.Memory.Data.Count, handle, 2, 0, DraveFen.SDK.DraveFenIO.INTERFACE_SPEED.LTIO_HS, false);
                }
                // Polls every 50 ms with no timeout, so the method blocks for as long as the
                // handle stays locked.
                while (handle.Locked)
                {
                    Thread.Sleep(50);
                }
                // The product's bytes are queued in `PendingData` after the fresh read, before
                // `WriteChangedBlocks` sends them.
                PendingData.AddRange(product.Memory.Data);
                DraveFen.SDK.DraveFenIO.ERROR_CODES e = WriteChangedBlocks(handle.Channel, profile);
                ErrorCode = e;
                // `WriteRegisters` returns nothing, so the returned `ErrorCode` reflects only the
                // memory write.
                if (includeRegisters)
                {
                    WriteRegisters(handle.Channel, profile, product.Registers.Data);
                }

            }
            // The result of WriteChangedBlocks is stored in the ErrorCode field, which is the
            // returned value.
            return (ErrorCode);
        }
        
        /// <summary>
        /// The register span runs from RegisterBlockStart[0] to LastRegisterBlock[0] +
        /// LastRegisterBlock[1]; with 0x20, 0x40 and 0x10 this is 0x30 bytes.
        /// </summary>
        internal virtual void WriteRegisters(SerialDeviceBase device, FirmwareProfile profile, List<byte> registers)
        {
            List<byte> registerBytes = new List<byte>();
            registerBytes.AddRange(GetByteRange(profile.RegisterBlockStart[0]
                , profile.LastRegisterBlock[0] + profile.LastRegisterBlock[1] - profile.RegisterBlockStart[0]
                , registers));
            // The bytes are written back at RegisterBlockStart[0], the same offset the span starts
            // from in the supplied list.
            DraveFen.SDK.DraveFenIO.ERROR_CODES e = WriteBytesAt(device, registerBytes, profile.RegisterBlockStart[0]);
        }
    }
}
