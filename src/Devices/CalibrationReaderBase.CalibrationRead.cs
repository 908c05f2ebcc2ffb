using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using FTD2XX_NET;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    internal abstract partial class CalibrationReaderBase : DeviceBase
    {
        /// <summary>
        /// Reads the calibration data held for the product into the supplied holder.
        /// </summary>
        internal ERROR_CODES ReadCalibration(FirmwareProfile DeviceSettings, ref ProductCalibration CalHolder)
        {
            int functionReturnValue = 0;
            ProductCalibration Calibration = new ProductCalibration();
            Calibration.FirmwareVersion = FirmwareVersion;
            // if there is a series of temperature corrections then process it
            if (CalibrationSets[0].CorrectionItems.Count > 0)
            {
                Calibration.CorrectionsTemperature = CalibrationSets[0].CorrectionItems;
                Calibration.InstallKey = CalInstallKey;
                Calibration.CalVersion = CalVersion;
                Calibration.CorrectionScale = SENSOR_SCALE.FAHRENHEIT;

                // if not HAXO8, there is calibration date information available
                if (DeviceID != DEVICE_TYPE.HAXO8)
                {
                    // compute the calibration date locally
                    byte[] buffer = GetByteRange(DeviceSettings.CalMetaDataOffset[0], DeviceSettings.CalMetaDataOffset[1], RawData);
                    Calibration.CalibrationDate = DecodeDate(ByteConverter.ToUInt32(buffer));

                    // if the date is invalid, reverse and check the swapped bytes
                    if (Calibration.CalibrationDate == DateTime.MinValue || Calibration.CalibrationDate > DateTime.UtcNow + TimeSpan.FromDays(1.0) || Calibration.CalibrationDate < this.ProductTimeStart)
                    {
                        Array.Reverse(buffer);
                        Calibration.CalibrationDate = DecodeDate(ByteConverter.ToUInt32(buffer));
                    }
                }
            }
            else
            { // no temperature correction available
                // if not HAXO8, there is calibration date information available
                if (DeviceID != DEVICE_TYPE.HAXO8)
                {
                    Calibration.InstallKey = CalInstallKey;
                    // compute the calibration date locally
                    byte[] buffer = GetByteRange(DeviceSettings.CalMetaDataOffset[0], DeviceSettings.CalMetaDataOffset[1], RawData);
                    Calibration.CalibrationDate = DecodeDate(ByteConverter.ToUInt32(buffer));
                }
            }
            // temperature section, executed for all product types (except HAXO8 handled later) regardless of requirements of temp conversion.
            if (DeviceID != DEVICE_TYPE.HAXO8)
            {
                // Every type except HAXO8 gets the temperature calibration set, whether or not
                // corrections were present.
                Calibration.CalSetTemperature = CalibrationSets[0].CalibrationItems;
                Calibration.CalibrationScale = SENSOR_SCALE.FAHRENHEIT;

                // check to see if onboard proof work was performed - firmware version 5 only
                if (FirmwareVersion == 5)
                {
                    Calibration.ADCCalCount = (ushort)ByteConverter.ToUInt32(
                            GetByteRange(DeviceSettings.ADCTempCalOffset[0], DeviceSettings.ADCTempCalOffset[1],
                            RawData));
                    Calibration.BattCalTempco = RawData[Convert.ToInt32(DeviceSettings.BattCalTempcoOffset[0])];
                    Calibration.BattCalCount = RawData[Convert.ToInt32(DeviceSettings.BattCalCountOffset[0])];
                }

                // only process if the count is greater than zero.
                if (CalibrationSets[0].Conversions.NumberEntries > 0)
                {
                    Calibration.ConversionSet = CalibrationSets[0].Conversions;
                    Calibration.ConversionScale = SENSOR_SCALE.CELSIUS;

                    Calibration.ConversionCalCount = (ushort)ByteConverter.ToUInt32(
                        GetByteRange(DeviceSettings.CorrCalmetaDataOffset[0], DeviceSettings.CorrCalmetaDataOffset[1],
                            RawData));
                }
            }
            else
            {
                // haxo 8, check for humidity section availability

                // returns humidity set;
                HumidityTable[] LocalTable = CalibrationSets[1].GetTables();
                // HAXO8 takes its scale from calibration set 0 and its humidity tables from set 1.
                Calibration.CalibrationScale = CalibrationSets[0].SensorScale;
                Calibration.HumCalTempScale = SENSOR_SCALE.FAHRENHEIT;

                // process the first humidity table, if it exists
                if (LocalTable[0] != null)
                {
                    CalibrationItem CalPoint1 = new CalibrationItem(LocalTable[0].RHCount1, LocalTable[0].RHValue1);
                    CalibrationItem CalPoint2 = new CalibrationItem(LocalTable[0].RHCount2, LocalTable[0].RHValue2);
                    CalibrationItem CalPoint3 = new CalibrationItem(LocalTable[0].RHCount3, LocalTable[0].RHValue3);

                    Calibration.CalSetHumidity1.Add(CalPoint1);
                    Calibration.CalSetHumidity1.Add(CalPoint2);
                    Calibration.CalSetHumidity1.Add(CalPoint3);

                    Calibration.HumidityCalTemp1 = LocalTable[0].CalTemp;

                    byte[] buffer = GetByteRange(DeviceSettings.HumCalDateOffset[0], DeviceSettings.HumCalDateOffset[1],
                        RawData);
                    Calibration.HumCalibrationDate = DecodeDate(ByteConverter.ToUInt32(buffer));
                    // The reversed retry is only tried when the first two date bytes are both
                    // nonzero, so a partly blank humidity date stays as first decoded.
                    if ((buffer[0] != 0) && (buffer[1] != 0))
                    {
                        if ((Calibration.HumCalibrationDate == DateTime.MinValue) || (Calibration.HumCalibrationDate >
                            DateTime.UtcNow + TimeSpan.FromDays(1.0)) || (Calibration.HumCalibrationDate < this.ProductTimeStart))
                        {
                            Array.Reverse(buffer);
                            Calibration.HumCalibrationDate = DecodeDate(ByteConverter.ToUInt32(buffer));
                        }

                    }
                    Calibration.InstallKeyHumidity = CalInstallKey;
                }

                // process the second humidity table, if it exists
                if (LocalTable[1] != null)
                {
                    CalibrationItem CalPoint1 = new CalibrationItem(LocalTable[1].RHCount1, LocalTable[1].RHValue1);
                    CalibrationItem CalPoint2 = new CalibrationItem(LocalTable[1].RHCount2, LocalTable[1].RHValue2);
                    CalibrationItem CalPoint3 = new CalibrationItem(LocalTable[1].RHCount3, LocalTable[1].RHValue3);

                    Calibration.CalSetHumidity2.Add(CalPoint1);
                    Calibration.CalSetHumidity2.Add(CalPoint2);
                    Calibration.CalSetHumidity2.Add(CalPoint3);

                    Calibration.HumidityCalTemp2 = LocalTable[1].CalTemp;
                }

                // table control flag
                Calibration.TableControl = RawData[Convert.ToInt32(DeviceSettings.TableControlOffset[0])];
                // humidity cal version and table flags
                Calibration.HumCalVersion = (byte)(RawData[Convert.ToInt32(DeviceSettings.HumCalVersionOffset[0])] & 0x3F);

            }

            // The caller receives a deep copy, so its holder shares no lists with the local object
            // built here.
            CalHolder = ByteConverter.DeepCopy<ProductCalibration>(Calibration);
            // functionReturnValue never changes, so this method always returns the code for zero.
            return (ERROR_CODES)functionReturnValue;
        }


        internal virtual uint GetUsableMemory(FirmwareProfile DeviceSettings, ref ProductInfo ProductSettings)
        {
            // Firmware version 11 onwards has a special record no. count function
            if (FirmwareVersion >= 11)
            {
                // Header bytes 4 and 7 form a big-endian count, e.g. 0x01 and 0x2C give 300;
                // anything above 1096 is held at 1096, so the result never exceeds base plus 1096
                // record lengths.
                int LocalCount = (HeaderBytes[4] << 8) + HeaderBytes[7];   // combine MSB LSB for product record count.
                if (LocalCount > 1096)
                {
                    LocalCount = 1096;
                }
                return Convert.ToUInt32(DeviceSettings.MemBaseOffset[0] + (DeviceSettings.MemBaseOffset[1] * LocalCount));
            }


            // for newer firmware, use the low battery record entry as the record base
            if ((FirmwareVersion > 8) && (FirmwareVersion < 12))
            {
                // Versions 9 and 10 take the count from header byte 7 alone and add one byte past
                // the records; version 11 and above returns in the branch before this one.
                int LocalCount = HeaderBytes[7];
                return Convert.ToUInt32(DeviceSettings.MemBaseOffset[0] + (DeviceSettings.MemBaseOffset[1] * LocalCount) + 1);
            }

            // instead of intialising later, reserve these potentially unused variables
            uint LocalSampleCount;
            uint LocalSampleInterval;
            uint ComputedValue;

            // When the header is too short to read bytes 7 to 10, the full memory size is
            // reported.
            if (IsBufferTooSmall(DeviceSettings))
            {
                return MemorySize;
            }
            else
            {   // Read the logging parameters
                // Sample count and interval are big-endian 16-bit values at header bytes 7-8 and
                // 9-10.
                LocalSampleCount = Convert.ToUInt32((HeaderBytes[0x7] << 8) + HeaderBytes[0x8]);
                LocalSampleInterval = Convert.ToUInt32((HeaderBytes[0x9] << 8) + HeaderBytes[0xA]);
            }

            // A Ready logger is treated as having no interval, so the count-versus-interval tests
            // below compare against zero.
            if (LTStatus.HasFlag(StatusFlags.Ready))
            {
                LocalSampleInterval = 0;
            }

            // No values to work with, mem size is the maximum
            // Also logging has stopped
            if (LTStatus.HasFlag(StatusFlags.Connected) || LTStatus.HasFlag(StatusFlags.Locked) ||
                (LocalSampleCount < LocalSampleInterval) || ((LocalSampleInterval > 0) && (LocalSampleCount == LocalSampleInterval)))
            {
                // exit funtion now
                return MemorySize;
            }

            // compute if it's stopping or stopped, total samples not needed because we have log count
            ComputedValue = (LocalSampleCount * DeviceSettings.RecordLengths[1]) + (DeviceSettings.RecordLengths[0] +
                (DeviceSettings.RecordLengths[1] * 4));
            if (ComputedValue < MemorySize)
            {
                return ComputedValue;
            }
            else
            {
                return MemorySize;
            }

        }

        /// <summary>
        /// Computes the two key bytes from the start and stop key fields of the header.
        /// </summary>
        private List<byte> ComputeChecksum2(FirmwareProfile DeviceSettings)
        { // compute the ramping keys of the active end
            // Sum of the start and stop keys reduced mod 0xFF, then subtracted from 0xFF; e.g.
            // keys 0x80 and 0x90 give 0x110 % 0xFF = 0x11, so comp1 = 0xEE.
            byte comp1 = (byte)(0xFF - ((DataBuffer[Convert.ToInt32(DeviceSettings.StartKeyOffset[0])] + 
                DataBuffer[Convert.ToInt32(DeviceSettings.StopKeyOffset[0])]) % 0xFF));

            // Operator precedence applies the modulo to the sum only, and the cast to byte keeps
            // the low eight bits, so comp2 stays in 0..255 for any comp1 and start key.
            byte comp2 = (byte)(0xFF - (comp1 + DataBuffer[Convert.ToInt32(DeviceSettings.StartKeyOffset[0])]) % 0xFF);

            return new List<byte>(2) { comp1, comp2 };
        }

        /// <summary>
        /// Reads the header sections from the device into the header buffer.
        /// </summary>
        internal virtual bool BuildOutputBuffer(SerialDeviceBase CalLTDevice, FirmwareProfile DeviceSettings, bool FastStart = false)
        {
            DataBuffer.Clear();
            // The buffer starts with zeros up to the base header section length, so later reads
            // land at their device offsets within DataBuffer.
            for (int i = 0; i < (long)DeviceSettings.BaseHeaderSectionLength[0]; i++)
            {
                DataBuffer.Add(0);
            }

            if (!FastStart)
            {   // write first section
                DataBuffer.AddRange(CalLTDevice.ReadMemory(
                    DeviceSettings.BaseHeaderSectionLength[0], (ushort)(DeviceSettings.HeaderLength[0] +
                    DeviceSettings.HeaderLength[1] - DeviceSettings.BaseHeaderSectionLength[0]),
                    RegisterIndex.Register2, 17, 2));

                // A short read leaves the buffer below the full header length; this is reported as
                // failure instead of using a partial header.
                if (DataBuffer.Count < (long)(DeviceSettings.HeaderLength[0] + DeviceSettings.HeaderLength[1]))
                {

                    return false;
                }
            }
            else
            {
                // Fast start reads only 16 bytes of the base section and zero-fills the start
                // fields up to the ramp section, keeping buffer positions aligned with device
                // addresses.
                DataBuffer.AddRange(CalLTDevice.ReadMemory(DeviceSettings.BaseHeaderSectionLength[0], 16,
                    RegisterIndex.Register2, 17, 2));

                // write zero's to all fields related to start

                for (int i = 0x20; i < (long)DeviceSettings.RampHeaderSectionOffset[0]; i++)
                {
                    DataBuffer.Add(0);
                }

                DataBuffer.AddRange(CalLTDevice.ReadMemory(DeviceSettings.RampHeaderSectionOffset[0], 16,
                    RegisterIndex.Register2, 17, 2));

                // write the zero's to all fields related to end

                for (int i = 0x40; i < 126; i++)
                {
                    DataBuffer.Add(0);
                }

                DataBuffer.AddRange(CalLTDevice.ReadMemory(126, 2,
                     RegisterIndex.Register2, 17, 2));

                // Fewer than 127 bytes means one of the reads came back short.
                if (DataBuffer.Count < 127)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
