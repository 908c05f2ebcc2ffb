/*
 * Turns a logger's raw memory image into timestamped sensor readings, and maps stored settings and
 * status bits onto the product info. DecodeReadings first loads configuration fields from the
 * image. It then walks the reading area sector by sector, checks each sector's CRC and flags
 * readings from failing sectors. For a live device it rereads one window once, to decide whether
 * the whole download must be repeated. Finally it rotates a wrapped ring into oldest-first order
 * and back-dates timestamps from the newest reading. BuildOutputBuffer fills DataBuffer from the
 * device, while LoadPdfInfo and UpdateSensor copy stored bytes and status bits into PDF settings
 * and sensor flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Management;
using System.ComponentModel;
using System.Timers;
using System.Threading;
using FTD2XX_NET;
using Microsoft.Win32;

namespace Devices
{
    // This class contains the methods to control and get data from crimson devices.
    internal partial class AlertSettingsMapper : CalibrationReaderBase
    {
        #region Main Functions
        //Method to get the memory size of the device
        //Input:
        //      objUSBState - Data structure for the usb device
        //      prod - Crimson Product Info
        //Return:
        //      uint - The memory size
        protected virtual uint GetMemorySize(FirmwareProfile objUSBState, DraveFen.SDK.DraveFenIO.ProductInfo prod)
        {
            // Returns the stored MemorySize field whatever the arguments are; an override can
            // compute the size from the profile or product instead.
            return MemorySize;
        }
        
        //Method to Set the product readings based on the USB data
        //Input:
        //      objUSBState - Data structure for the usb device
        //      ref refProd - Crimson Product Info
        //      objDevice - Class handling the reading out of the memory
        //      objHandle - Handle of the logger
        internal override DraveFen.SDK.DraveFenIO.ERROR_CODES DecodeReadings(FirmwareProfile objUSBState, ref DraveFen.SDK.DraveFenIO.ProductInfo refProd, SerialDeviceBase objDevice, DraveFen.SDK.DraveFenIO.DraveFenHandle objHandle)
        {
            // Configuration fields have to be loaded from the raw image before anything below
            // reads MemorySize, WritePointer, EndIndex or the flag addresses.
            ReadConfigFromMemory(objUSBState);
            // Cleared first so that decoding again, for example after ERROR_RETRIEVING_LOGS, does
            // not append a second copy of the readings.
            refProd.Readings.Clear();

            // The result is used as "memory has wrapped". It picks the loop bound, the byte
            // maximum for the reread window and whether the ring is rotated below.
            bool bMemoryWrapped = ShouldLogReading(objUSBState, refProd);
            bool bUseUSBStart = false;

            // ReadingLayout holds the byte offset of the first reading ([0]) and the number of
            // bytes per reading ([1]).
            uint wPackedBottomIndex = objUSBState.ReadingLayout[0];
            uint wPackedBytes = objUSBState.ReadingLayout[1];
            // Readings per 256-byte sector once room for the CRC is kept. With 2-byte readings:
            // 254 / 2 = 127 readings plus 2 CRC bytes. With 4-byte readings: 252 / 4 = 63 readings
            // plus 2 pad bytes and 2 CRC bytes.
            uint wNumReadingAddrInSector = Convert.ToUInt32((256u - wPackedBytes) / wPackedBytes); //floor
            // Converts a reading index to a slot index in which every full sector also uses one
            // slot for its CRC. For example, WritePointer 300 with 127 per sector gives 300 + 2 =
            // 302.
            uint wNumReadingsToStartAddr = WritePointer + WritePointer / wNumReadingAddrInSector;
            uint wNumReadingsToBottomAddr = EndIndex + EndIndex / wNumReadingAddrInSector;
            // Upper byte bound for the reread window. It is the whole memory when wrapped;
            // otherwise it is the byte just past the last written reading, WritePointer * bytes +
            // bottom offset.
            uint wNumReadingsMax = bMemoryWrapped ? MemorySize : (WritePointer * wPackedBytes + wPackedBottomIndex);
            // Length in bytes of the window compared against the device when a CRC fails; it is
            // shortened below for very small memories.
            uint wRepeatLength = 256;

            uint wCurrReadingsAddr = 0;
            uint wReadingsSetToRead = 0;
            uint wCurrReadingAddr = 0;
            uint wDownloadIndex = 0;
            bool bCrcFailed = false;
            
            List<DraveFen.SDK.DraveFenIO.SensorReading> vecReadings = new List<DraveFen.SDK.DraveFenIO.SensorReading>();
            List<bool> vecCrcPerSector = new List<bool>();

            // Bit 0x80 of the byte at RecalibratedFlag marks every reading RECALIBRATED.
            DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES ReadingAttributes2 = (DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES)((RawData[Convert.ToInt32(objUSBState.RecalibratedFlag[0])] & 0x80) > 0 ? (int)DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.RECALIBRATED : 0);
            DraveFen.SDK.DraveFenIO.SENSOR_SCALE eScale = DraveFen.SDK.DraveFenIO.SENSOR_SCALE.USERDEFINED;
            ReadingAttributes2 = (DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES)((RawData[Convert.ToInt32(objUSBState.RecalibratedFlag[0])] & 0x80) > 0 ? (int)DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.RECALIBRATED : 0);

            // The second flag is read only when its address is non-zero and inside RawData.
            if(objUSBState.RecalibratedFlag2[0] > 0)
            {
                if(RawData.Count > objUSBState.RecalibratedFlag2[0])
                {
                    ReadingAttributes2 |= (DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES)((RawData[Convert.ToInt32(objUSBState.RecalibratedFlag2[0])] & 0x80) > 0 ? (int)DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.RECALIBRATED2 : 0);
                }
            }

            // Any reading attribute set here also marks the product as holding recalibrated
            // readings.
            if ((int)ReadingAttributes2 != 0)
            {
                refProd.ReadingsFlag |= DraveFen.SDK.DraveFenIO.READING_FLAGS.RECALIBRATED_READINGS;
            }

            eScale = refProd.Sensors[0].MeasurementUnits;

            // Units that are not a temperature scale fall back to Fahrenheit.
            if (eScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS && eScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT
                && eScale != DraveFen.SDK.DraveFenIO.SENSOR_SCALE.KELVIN)
            {
                eScale = DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT;
            }

            //With 2 byte readings and an odd start address, copy the start time bytes in front of the start address
            if ((wNumReadingsToStartAddr % 2) != 0 && wPackedBytes == 2)
            {
                // Byte offset of the slot just before WritePointer, plus 2 bytes for each full
                // sector passed. For example, WritePointer 3 with 127 per sector gives (3 - 1) * 2
                // + 0 = 4, so start time bytes land at offsets 4 and 5.
                int relativePointer = Convert.ToInt32((WritePointer - 1) * wPackedBytes + WritePointer / wNumReadingAddrInSector * wPackedBytes);
                for (int timeByteCounter = 0; timeByteCounter < wPackedBytes; timeByteCounter++)
                {
                    ExtendedRawData[relativePointer + timeByteCounter] = RawData[Convert.ToInt32(objUSBState.StartTimeAddress[0] + timeByteCounter)];
                }
            }

            // Walks in slot units, one sector per pass. It stops at the bottom slot when wrapped,
            // otherwise at the start slot.
            while (wCurrReadingsAddr < (bMemoryWrapped ? wNumReadingsToBottomAddr : wNumReadingsToStartAddr))
            {
                DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES localReadingAttributes = ReadingAttributes2;

                //Here, we are looking through the current sector. We make sure that the sector we are checking is small enough, then we take the readings within
                //that sector and change them to sensor struct format.
                wReadingsSetToRead = wNumReadingAddrInSector;
                //If the sector would reach past the start address, only read up to it
                if (wCurrReadingsAddr < wNumReadingsToStartAddr && (wCurrReadingsAddr + wReadingsSetToRead) >= wNumReadingsToStartAddr)
                {
                    wReadingsSetToRead = wNumReadingsToStartAddr - wCurrReadingsAddr;
                }

                int wStructSectorSize = Convert.ToInt32(wReadingsSetToRead * wPackedBytes);
                // Full sectors of 4-byte readings include the 2 pad bytes in the CRC input: 63 * 4
                // + 2 = 254 bytes.
                if (wPackedBytes == 4 && wReadingsSetToRead == wNumReadingAddrInSector)
                {
                    wStructSectorSize += 2;
                }

                
                // Slot index times reading size plus the bottom offset gives the byte address.
                // Because CRC slots are counted, slot 128 with 2-byte readings lands exactly at
                // byte 256.
                List<byte> dataArray = ExtendedRawData.GetRange(Convert.ToInt32(wCurrReadingsAddr * wPackedBytes + wPackedBottomIndex), wStructSectorSize);
                
                List<DraveFen.SDK.DraveFenIO.SensorReading> vecLocalReadings = new List<DraveFen.SDK.DraveFenIO.SensorReading>();
                for (int wIndex = 0; wIndex < wReadingsSetToRead; wIndex++)
                {
                    uint wReadingAddr = Convert.ToUInt32(wCurrReadingsAddr * wPackedBytes + wPackedBottomIndex + wIndex * wPackedBytes);
                    // Each reading is decoded from its own byte address with the shared
                    // attributes, for channel 0.
                    vecLocalReadings.Add(GetSensorReading(wReadingAddr, localReadingAttributes, ref refProd, 0));
                }

                List<byte> crc = new List<byte>();
                byte[] readCRC = new byte[2];
                // A full sector stores its CRC right after its data, and it is checked with the
                // padded CRC. A shorter, final sector has its CRC at LastSectorCrc and is checked
                // with the plain CRC.
                if (wReadingsSetToRead == wNumReadingAddrInSector)
                {
                    // wCurrReadingAddr keeps the CRC address of the most recent full sector. It is
                    // still 0 if none has been seen, and the check below reads it.
                    wCurrReadingAddr = wCurrReadingsAddr * wPackedBytes + wPackedBottomIndex + wNumReadingAddrInSector * wPackedBytes + ((wPackedBytes == 4) ? 2u : 0);
                    crc = ExtendedRawData.GetRange(Convert.ToInt32(wCurrReadingAddr), 2);
                    readCRC = ByteConverter.CalculateCrcPadded(dataArray.ToArray());
                }
                else //This case is when the data is the last thing in the file.
                {
                    crc = RawData.GetRange(Convert.ToInt32(objUSBState.LastSectorCrc[0]), 2);
                    readCRC = ByteConverter.CalculateCrc(dataArray.ToArray());
                }

                if (crc[0] != readCRC[0] || crc[1] != readCRC[1])
                {
                    // Below this address a mismatch gets a second try. The CRC is read directly
                    // after the readings with no pad, and the plain CRC is taken over the full
                    // sector length. At or above it, the sector is accepted as valid.
                    if (wCurrReadingAddr < 65520u)
                    {
                        wCurrReadingAddr = wCurrReadingsAddr * wPackedBytes + wPackedBottomIndex + wNumReadingAddrInSector * wPackedBytes;
                        crc = ExtendedRawData.GetRange(Convert.ToInt32(wCurrReadingAddr), 2);
                        dataArray = ExtendedRawData.GetRange(Convert.ToInt32(wCurrReadingsAddr * wPackedBytes + wPackedBottomIndex), Convert.ToInt32(wNumReadingAddrInSector * wPackedBytes));
                        readCRC = ByteConverter.CalculateCrc(dataArray.ToArray());
                        if (crc[0] != readCRC[0] || crc[1] != readCRC[1])
                        {
                            // The reread window only moves forward, so it follows the latest
                            // failing sector's first byte.
                            if (wDownloadIndex < (wCurrReadingsAddr * wPackedBytes + wPackedBottomIndex))
                            {
                                wDownloadIndex = (wCurrReadingsAddr * wPackedBytes + wPackedBottomIndex);
                            }
                            // Clamps the window to end before the maximum. For example, max 1000
                            // and index 900 give index 1000 - 257 = 743. A max of 200 (below 257)
                            // gives index 0 and length 199.
                            if ((wDownloadIndex + wRepeatLength) > wNumReadingsMax)
                            {
                                if (wNumReadingsMax < (wRepeatLength + 1))
                                {
                                    wDownloadIndex = 0;
                                    wRepeatLength = wNumReadingsMax - 1;
                                }
                                else
                                {
                                    wDownloadIndex = wNumReadingsMax - (wRepeatLength + 1);
                                }
                            }
                            vecCrcPerSector.Add(false);
                            bUseUSBStart = false;
                            bCrcFailed = true;
                        }
                        else
                        {
                            vecCrcPerSector.Add(true);
                            bUseUSBStart = true;
                        }
                    }
                    else
                    {
                        vecCrcPerSector.Add(true);
                        bUseUSBStart = true;
                    }
                }
                else
                {
                    vecCrcPerSector.Add(true);
                    bUseUSBStart = true;
                }


                // Readings of a failing sector are kept, but every channel attribute is marked
                // NOTVALIDATED.
                if (!bUseUSBStart)
                {
                    foreach (var vecReading in vecLocalReadings)
                    {
                        for (int iLoop = 0; iLoop < vecReading.ReadingAttributes.Count; iLoop++)
                        {
                            vecReading.ReadingAttributes[iLoop] |= DraveFen.SDK.DraveFenIO.READING_ATTRIBUTES.NOTVALIDATED;
                        }
                    }
                }
                

                vecReadings.AddRange(vecLocalReadings);

                // Skips the sector's readings plus the one CRC slot, landing on the next sector
                // start.
                wCurrReadingsAddr = wCurrReadingsAddr + wNumReadingAddrInSector + 1;
            }

            // If at least one sector failed and the data came from the live
            // device rather than a file, the window is read again and compared. Any difference
            // sets ReadRepeat and returns an error so the caller downloads again. Because
            // ReadRepeat stays set, this happens at most once, and differing lengths skip the
            // comparison.
            if (bCrcFailed)
            {
                if (objHandle.HasFile == false)
                {
                    if (ReadRepeat == false)
                    {
                        // Compares the same window in the local image and on the device. If the
                        // bytes match, decoding goes on and returns SUCCESS with the failing
                        // readings still flagged NOTVALIDATED.
                        List<byte> wInsideValues = ExtendedRawData.GetRange(Convert.ToInt32(wDownloadIndex), Convert.ToInt32(wRepeatLength));
                        List<byte> wOutsideValues = objDevice.ReadMemory(Convert.ToUInt32(wDownloadIndex), Convert.ToUInt32(wRepeatLength), RegisterIndex.Register4, 17, 2);
                        if (wOutsideValues.Count == wInsideValues.Count)
                        {
                            for (int i = 0; i < wInsideValues.Count; i++)
                            {
                                if (wInsideValues[i] != wOutsideValues[i])
                                {
                                    // Set before returning, so the caller's next decode skips the
                                    // comparison.
                                    ReadRepeat = true;
                                    return DraveFen.SDK.DraveFenIO.ERROR_CODES.ERROR_RETRIEVING_LOGS;
                                }
                            }
                        }
                    }
                }
            }

            // Rotates the wrapped ring so the oldest readings come first. For example, 10 readings
            // with WritePointer 3 become the order 3..9 then 0..2.
            if (bMemoryWrapped && WritePointer != 0)
            {
                uint wHadledRollover = WritePointer;
                // Needs at least WritePointer readings; the tail from WritePointer onward becomes
                // the head.
                DraveFen.SDK.DraveFenIO.SensorReading[] tempSensorStruct1 = new DraveFen.SDK.DraveFenIO.SensorReading[vecReadings.Count - wHadledRollover];
                DraveFen.SDK.DraveFenIO.SensorReading[] tempSensorStruct2 = new DraveFen.SDK.DraveFenIO.SensorReading[wHadledRollover];
                vecReadings.CopyTo(Convert.ToInt32(wHadledRollover), tempSensorStruct1, 0, Convert.ToInt32(vecReadings.Count - wHadledRollover));
                vecReadings.CopyTo(0, tempSensorStruct2, 0, Convert.ToInt32(wHadledRollover));
                vecReadings.Clear();
                vecReadings.AddRange(tempSensorStruct1);
                vecReadings.AddRange(tempSensorStruct2);
            }

            if (vecReadings.Count > 0)
            {
                // Walks from the newest reading backward. The last reading keeps its timestamp and
                // each earlier one is moved back by LogInterval / 1000 seconds per step. For
                // example, with 60000 the third from last loses 120 s.
                for (int wForLoop = 0; wForLoop != vecReadings.Count; wForLoop++)
                {
                    int index = vecReadings.Count - 1 - wForLoop;
                    TimeSpan timeToSubtract = new TimeSpan(0, 0, Convert.ToInt32(refProd.LogInterval / 1000) * wForLoop);
                    vecReadings[index].TimeStamp = vecReadings[index].TimeStamp - timeToSubtract;
                }
            }


            refProd.Readings.AddRange(vecReadings);
            // The count matches the readings just added, since Readings was cleared at the start.
            refProd.NumReadingStructs = Convert.ToUInt32(vecReadings.Count);
            
            // With logging on, writes a header with the device and channel. Then it writes each
            // sector's CRC result numbered from 1, and each reading's first-channel value,
            // timestamp and first attribute.
            if (ReaderOptions.Instance.LogReadings)
            {
                var textSensorReading = new StringBuilder();
                textSensorReading.Append(DeviceID.ToString() + ResourceStrings.GetString(3343) + refProd.ChannelInfo + ByteConverter.GetNewLine() + ByteConverter.GetNewLine() + ResourceStrings.GetString(3356) + ByteConverter.GetNewLine());
                for (int i = 0; i < vecCrcPerSector.Count; i++)
                {
                    textSensorReading.Append(ResourceStrings.GetString(3387) + (i + 1) + ResourceStrings.GetString(3398) + vecCrcPerSector[i] + ByteConverter.GetNewLine());
                }
                for (int i = 0; i < refProd.Readings.Count; i++)
                {
                    textSensorReading.Append(ByteConverter.GetNewLine() + (i + 1).ToString(ResourceStrings.GetString(3435)) + ResourceStrings.GetString(3446) + string.Format(ResourceStrings.GetString(3453), refProd.Readings[i].Reading[0]));
                    textSensorReading.Append(ResourceStrings.GetString(3474) + refProd.Readings[i].TimeStamp.ToString(ResourceStrings.GetString(3479)) + ResourceStrings.GetString(3514) + refProd.Readings[i].ReadingAttributes[0].ToString());
                }
                
                ByteConverter.WriteLog(textSensorReading.ToString());
            }

            return DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
        }

        //Method to read the PDF settings out of the usb data
        //Input:
        //      objUSBState - Data structure for the usb device
        //      ref refProd - Crimson Product Info
        private void LoadPdfInfo(FirmwareProfile objUSBState, ref DraveFen.SDK.DraveFenIO.ProductInfo refProd)
        {
            // Creates the PDF settings only when missing, so fields set elsewhere on an existing
            // object survive.
            if(refProd.PDFInfo == null)
            {
                refProd.PDFInfo = new DraveFen.SDK.DraveFenIO.PDFInfo();
            }

            // The stored byte is read as signed and multiplied by 15, so a raw -8 gives -120.
            refProd.PDFInfo.TimeZone = (sbyte)RawData[Convert.ToInt32(objUSBState.TimeZone[0])] * 15;
            refProd.PDFInfo.PDFOptions = (DraveFen.SDK.DraveFenIO.PDF_OPTIONS)RawData[Convert.ToInt32(objUSBState.PdfOptions[0])];
            refProd.PDFInfo.ChartYAxisScaling = (DraveFen.SDK.DraveFenIO.PDF_CHART_SCALING)RawData[Convert.ToInt32(objUSBState.ChartYAxisScaling[0])];
            refProd.PDFInfo.ChartOptions = (DraveFen.SDK.DraveFenIO.PDF_CHART_OPTIONS)RawData[Convert.ToInt32(objUSBState.ChartOptions[0])];
            // Multi-byte fields have their byte order reversed by SwapEndian before BytesToNumber
            // builds the value.
            refProd.PDFInfo.MKTDeltaH = ByteConverter.BytesToNumber(ByteConverter.SwapEndian(GetByteRange(objUSBState.MktDeltaH[0], objUSBState.MktDeltaH[1], RawData)));
            refProd.PDFInfo.LogoId = RawData[Convert.ToInt32(objUSBState.LogoId[0])];
            refProd.PDFInfo.LogoFileType = RawData[Convert.ToInt32(objUSBState.LogoFileType[0])];
            refProd.PDFInfo.PDFLogoAddr = (ushort)ByteConverter.BytesToNumber(ByteConverter.SwapEndian(GetByteRange(objUSBState.LogoAddress[0], objUSBState.LogoAddress[1], RawData)));
            refProd.PDFInfo.PDFLogoSize = (ushort)ByteConverter.BytesToNumber(ByteConverter.SwapEndian(GetByteRange(objUSBState.LogoSize[0], objUSBState.LogoSize[1], RawData)));
            refProd.PDFInfo.FileControl = (DraveFen.SDK.DraveFenIO.USB_FILE_CONTROL)RawData[Convert.ToInt32(objUSBState.FileControl[0])];
            
            // Custom chart limits are stored as 16-bit two's complement in steps of 1/80 Celsius,
            // then converted to the sensor's units. For example, raw 1600 gives 20 °C and raw
            // 0xFE70 (-400) gives -5 °C.
            if (refProd.PDFInfo.ChartYAxisScaling == DraveFen.SDK.DraveFenIO.PDF_CHART_SCALING.CUSTOMRANGE)
            {
                var maxRaw = (ushort)ByteConverter.BytesToNumber(ByteConverter.SwapEndian(GetByteRange(objUSBState.ChartYAxisMax[0], objUSBState.ChartYAxisMax[1], RawData)));
                var minRaw = (ushort)ByteConverter.BytesToNumber(ByteConverter.SwapEndian(GetByteRange(objUSBState.ChartYAxisMin[0], objUSBState.ChartYAxisMin[1], RawData)));

                double preMax = SensorMath.DecodeTwosComplement(maxRaw);
                double preMin = SensorMath.DecodeTwosComplement(minRaw);

                double maxToUse = preMax / 80;
                double minToUse = preMin / 80;


                refProd.PDFInfo.ChartYAxisMax = SensorMath.ConvertTemperature(maxToUse, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, refProd.Sensors[0].MeasurementUnits, 3);
                refProd.PDFInfo.ChartYAxisMin = SensorMath.ConvertTemperature(minToUse, DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS, refProd.Sensors[0].MeasurementUnits, 3);
            }

            byte[] userPasswordBytes = ByteConverter.ExtractAsciiBytes(GetByteRange(objUSBState.PdfPassword[0], objUSBState.PdfPassword[1], RawData));
            // Password and brand name are set only when ExtractAsciiBytes returns bytes; otherwise
            // earlier values stay. The same variable is reused for the brand name.
            if (userPasswordBytes != null)
            {
                refProd.PDFInfo.PDFPassword = System.Text.Encoding.ASCII.GetString(userPasswordBytes);
            }

            userPasswordBytes = ByteConverter.ExtractAsciiBytes(GetByteRange(objUSBState.BrandName[0], objUSBState.BrandName[1], RawData));
            if (userPasswordBytes != null)
            {
                refProd.PDFInfo.Brandname = System.Text.Encoding.ASCII.GetString(userPasswordBytes);
            }

            AliasFlags bReportSig = (AliasFlags)RawData[Convert.ToInt32(objUSBState.ReportSignature[0])];
            // Adds the flag with OR, so other extra flags already set are kept.
            if (bReportSig.HasFlag(AliasFlags.First))
            {
                refProd.PDFInfo.PDFExtraFlags = refProd.PDFInfo.PDFExtraFlags | DraveFen.SDK.DraveFenIO.PDF_EXTRA_FLAGS.PDF_IS_CONFIG_TZ;
            }
        }

        //Method to update arrays read from USB device
        //Input:
        //      objDevice - the object we are reading the data from
        //      objUSBState - Data structure for the usb device
        //      bool bRead - If we just want to read the data out
        //Return:
        //      bool - if this was successful or not
        internal override bool BuildOutputBuffer(SerialDeviceBase objDevice, FirmwareProfile objUSBState, bool bRead = false)
        {
            // Appends to whatever DataBuffer already holds, and the length check counts that
            // content too.
            if (objDevice.FirmwareVersion == 5)
            {
                DataBuffer.AddRange(objDevice.ReadMemory(0x000000, ExpectedLength, RegisterIndex.Register3, 17, 2));
                // A short read waits 2 s, clears the buffer and reads once more. The second result
                // is then judged by the final length check.
                if (DataBuffer.Count < ExpectedLength)
                {
                    System.Threading.Thread.Sleep(2000);
                    DataBuffer.Clear();
                    DataBuffer.AddRange(objDevice.ReadMemory(0x000000, ExpectedLength, RegisterIndex.Register3, 17, 2));
                }
            }
            else
            {
                // For other firmware, the length is the config block's start plus its length, read
                // once through Register2 with no retry.
                ExpectedLength = objUSBState.ConfigBlock[0] + objUSBState.ConfigBlock[1];
                DataBuffer.AddRange(objDevice.ReadMemory(0x000000, ExpectedLength, RegisterIndex.Register2, 17, 2));
            }

            // False when fewer bytes than ExpectedLength were collected.
            if (DataBuffer.Count < ExpectedLength)
            {
                return false;
            }
            return true;
        }

        //Fuction to update the product base during a run
        //Input:
        //      ref ProductSensor refSensor - The first sensor on the product
        internal override void UpdateSensor(ref DraveFen.SDK.DraveFenIO.ProductSensor refSensor)
        {
            // Assigned, not ORed, so any earlier sensor flags are dropped before the conditions
            // below add theirs.
            refSensor.SensorFlags = DraveFen.SDK.DraveFenIO.SENSOR_FLAGS.ACTIVE | DraveFen.SDK.DraveFenIO.SENSOR_FLAGS.CAN_ALERT;

            if (ErrorCode == DraveFen.SDK.DraveFenIO.ERROR_CODES.CALIBRATION)
            {
                refSensor.SensorFlags |= DraveFen.SDK.DraveFenIO.SENSOR_FLAGS.CALIBRATION_DAMAGED;
            }

            // Examples: revision 1.8 qualifies, and so does any major above 2. Revision 2.5
            // qualifies only when FirmwareVersion is above 6.
            if( ( RevisionMajor > 0 && RevisionMinor > 7 ) || ( RevisionMajor >2 || FirmwareVersion > 6 ) )
            {
                refSensor.SensorFlags |= DraveFen.SDK.DraveFenIO.SENSOR_FLAGS.CAN_CLEAR_ALERT;
            }

            if (!LControl.HasFlag(DraveFen.SDK.DraveFenIO.LCONTROL.INHIBITOKLED))
            {
                refSensor.SensorFlags |= DraveFen.SDK.DraveFenIO.SENSOR_FLAGS.SHOW_ACTIVE;
            }

            // IN_ALARM is assigned when any of the three status bits is set. If none is set,
            // AlarmFlags is left as it was. Reserved alone yields IN_ALARM with no trigger bits.
            if (AlertStatus.HasFlag(DeviceFlags2.Queued) || 
                (AlertStatus.HasFlag(DeviceFlags2.Mapped) || 
                AlertStatus.HasFlag(DeviceFlags2.Reserved)))
            {
                refSensor.AlarmFlags = DraveFen.SDK.DraveFenIO.ALARM_FLAGS.IN_ALARM;
            }

            if (AlertStatus.HasFlag(DeviceFlags2.Mapped))
            {
                refSensor.AlarmFlags |= DraveFen.SDK.DraveFenIO.ALARM_FLAGS.ALARM1_TRIG;
            }

            if (AlertStatus.HasFlag(DeviceFlags2.Queued))
            {
                // Queued marks alarm 2 as triggered high; Mapped above marks alarm 1 as triggered.
                refSensor.AlarmFlags |= DraveFen.SDK.DraveFenIO.ALARM_FLAGS.ALARM2_TRIG | DraveFen.SDK.DraveFenIO.ALARM_FLAGS.ALARM2_HIGH;
            }
        }
        #endregion
    }

}
