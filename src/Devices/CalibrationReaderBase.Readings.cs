/*
 * Turns the device's raw memory image (RawData) into timestamped SensorReading objects on a
 * ProductInfo, and separately folds a read response into a 16-bit checksum. DecodeReadings walks
 * reading indices block by block between the shared StartPointer, WritePointer and EndIndex
 * values. It decodes each reading with GetSensorReading and checks every block against stored
 * checksum bytes and the header checksum from ComputeChecksum2. Blocks that fail every check stay
 * in the list but are flagged NOTVALIDATED. The list is then optionally rotated, its timestamps
 * are spaced back from the last reading by the log interval, the ProductInfo counts are reconciled
 * and the result may be written to a text log.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    internal abstract partial class CalibrationReaderBase : DeviceBase
    {
        /// <summary>
        /// Returns SUCCESS, or MEMORY_CHECKSUM_ERROR when a block ran past the end of RawData. In
        /// both cases the decoded readings have already been stored in PInfo.Readings.
        /// </summary>
        internal virtual ERROR_CODES DecodeReadings(FirmwareProfile LTInfo, ref ProductInfo PInfo, SerialDeviceBase Device, DraveFenHandle errHandle)
        {
            ReadConfigFromMemory(LTInfo);
            // Readings is cleared up front, so an early return below leaves PInfo with no readings
            // rather than stale ones.
            PInfo.Readings.Clear();

            // encrypt sets the mode for the whole walk: the starting index, the number of indices
            // scanned, the download end point and whether the list is rotated after the loop.
            Boolean encrypt = ShouldLogReading(LTInfo, PInfo);
            Boolean readingsValidated = false;
            Boolean foundStartDate = false;
            ERROR_CODES ret = ERROR_CODES.SUCCESS;
            // ReadingLayout holds the byte address of the first reading slot in [0] and the size
            // of one slot in bytes in [1], so slot i starts at nextMemoryAddr + i * structLen.
            UInt32 nextMemoryAddr = LTInfo.ReadingLayout[0];
            UInt32 structLen = LTInfo.ReadingLayout[1];
            UInt32 nextch = 0;
            // valueNum is the number of slots in a 256-byte block, using integer division: a
            // structLen of 4 gives 64 and 6 gives 42. A structLen of zero throws
            // DivideByZeroException.
            UInt32 valueNum = System.Convert.ToUInt32(256 / structLen);
            // When encrypt is set, reading runs from index 1 up to EndIndex and the download may
            // reach the full memory size. Otherwise it stops after WritePointer readings, capped
            // at MemorySize.
            UInt32 numStartedReadings = encrypt ? EndIndex : WritePointer;
            UInt32 downloadEndPoint = encrypt ? MemorySize : WritePointer * structLen + nextMemoryAddr;
            // For example, WritePointer 3000, structLen 4 and nextMemoryAddr 64 give 12064, which
            // is cut down to a MemorySize of 8192.
            if (downloadEndPoint > MemorySize)
                downloadEndPoint = MemorySize;
            // r offsets the loop bound so that, when the walk starts at index 1, it still covers
            // numStartedReadings indices.
            UInt32 r = System.Convert.ToUInt32(encrypt ? 1 : 0);
            UInt32 faultStart = 0;
            UInt32 endOfReadings = r;
            UInt32 blockEnd = 0;
            READING_ATTRIBUTES forceRecalibration = READING_ATTRIBUTES.NONE;
            // The first two bytes of logHeader are the reference checksum. A block's own data
            // checksum may match them instead of the stored end checksum.
            List<byte> logHeader = ComputeChecksum2(LTInfo);
            List<SensorReading> rListSR = new List<SensorReading>();
            byte prevChecksumForData = logHeader[0];
            byte checksumValueHex = logHeader[0];
            List<bool> readingValidity = new List<bool>();

            // Compression comes from one flag byte: bit 0x80 at RecalibrationFlagAddresses[0] for
            // most devices, and bit 0x40 at AlternateFlagAddresses[0] for HAXO8.
            forceRecalibration = (DeviceID != DEVICE_TYPE.HAXO8 ?
            (RawData[System.Convert.ToInt32(LTInfo.RecalibrationFlagAddresses[0])] & 128) > 0 ? READING_ATTRIBUTES.COMPRESSED : 0 :
            (RawData[System.Convert.ToInt32(LTInfo.AlternateFlagAddresses[0])] & 0x40) > 0 ? READING_ATTRIBUTES.COMPRESSED : 0);
            // For HAXO8, either of the top two bits adds COMPRESSED_PROGDOWNLOAD. A flag byte of
            // 0x40 therefore yields both attributes, and 0x80 yields only COMPRESSED_PROGDOWNLOAD.
            forceRecalibration |= (DeviceID == DEVICE_TYPE.HAXO8 ? (RawData[System.Convert.ToInt32(LTInfo.AlternateFlagAddresses[0])] & 0xC0) > 0 ? READING_ATTRIBUTES.COMPRESSED_PROGDOWNLOAD : 0 : 0);

            // forceRecalibration is the starting attribute of every reading decoded below. Any
            // value other than NONE marks the whole product with RECALIBRATED_READINGS.
            if(forceRecalibration != READING_ATTRIBUTES.NONE)
                PInfo.ReadingsFlag = PInfo.ReadingsFlag | READING_FLAGS.RECALIBRATED_READINGS;

            SENSOR_SCALE tmp;
            SENSOR_SCALE headerMeasurementUnit;
            // For firmware 1 with a format version below 6, a header unit other than Celsius,
            // Fahrenheit or Kelvin falls back to Kelvin or Celsius depending on PASSWORD_DOWNLOAD.
            // In every other case it falls back to Fahrenheit.
            if (FirmwareVersion == 1 && FormatVersion < 6) {
                    tmp = DataFlags.HasFlag(DATA_FLAGS.PASSWORD_DOWNLOAD) ? SENSOR_SCALE.KELVIN : SENSOR_SCALE.CELSIUS;
                    headerMeasurementUnit = PInfo.Sensors[0].MeasurementUnits;
                    if (!(headerMeasurementUnit == SENSOR_SCALE.CELSIUS || headerMeasurementUnit == SENSOR_SCALE.FAHRENHEIT || headerMeasurementUnit == SENSOR_SCALE.KELVIN))
                        headerMeasurementUnit = tmp;
            }
            else {
                    headerMeasurementUnit = PInfo.Sensors[0].MeasurementUnits;
                    if (!(headerMeasurementUnit == SENSOR_SCALE.CELSIUS || headerMeasurementUnit == SENSOR_SCALE.FAHRENHEIT || headerMeasurementUnit == SENSOR_SCALE.KELVIN))
                        headerMeasurementUnit = SENSOR_SCALE.FAHRENHEIT;
                    tmp = (FirmwareVersion != 5 ? SENSOR_SCALE.FAHRENHEIT : SENSOR_SCALE.CELSIUS);
            }

            // An empty log, with both pointers zero, ends early with SUCCESS and no readings when
            // ShouldLogReading is false. In the other mode the walk still runs from index 1 up to
            // EndIndex.
            if (StartPointer == 0 && WritePointer == 0)
                if (!ShouldLogReading(LTInfo, PInfo))
                    return ERROR_CODES.SUCCESS;

            // A paused and locked logger has its StartPointer cleared, which turns off every
            // StartPointer boundary check below.
            if (LTStatus.HasFlag(StatusFlags.Paused) && LTStatus.HasFlag(StatusFlags.Locked))
                    StartPointer = 0;

            // Each pass handles either a single skipped index or one block of readings that ends
            // at the next checksum slot. foundStartDate ends the walk after a block that ran past
            // RawData.
            while (endOfReadings < r + numStartedReadings && !foundStartDate)
            {
                /* Calculate size of a read */
                READING_ATTRIBUTES attr = forceRecalibration;
                // A reading index on a block boundary is stepped over by one, except at index 0
                // and at StartPointer. The block size and the advance at the end of the loop
                // depend on this skip.
                if (endOfReadings % valueNum == 0 && endOfReadings > 0 && endOfReadings != StartPointer)
                    endOfReadings++;
                else
                {
                    // nextch becomes the distance to the next multiple of valueNum. With valueNum
                    // 64, index 10 gives (74 / 64) * 64 - 10 = 54. Index 64, which can only reach
                    // this branch as StartPointer, gives 128 - 64 = 64.
                    nextch = (endOfReadings + valueNum) / valueNum;
                    nextch = nextch * valueNum - endOfReadings;

                    // A lone index that is the write position and sits just before StartPointer is
                    // skipped on an unlocked logger.
                    if (endOfReadings == WritePointer && nextch == 1 && endOfReadings == (StartPointer - 1) && !LTStatus.HasFlag(StatusFlags.Locked))
                    {
                        endOfReadings++;
                        continue;
                    }

                    // At the write position, the rest of a partly written block is jumped over in
                    // one step to the next boundary.
                    if (endOfReadings == WritePointer && (endOfReadings % valueNum) > 0 && endOfReadings != StartPointer)
                    {
                        endOfReadings += nextch;
                        continue;
                    }

                    // A block that would reach WritePointer is cut so that it ends at
                    // WritePointer.
                    if (endOfReadings < WritePointer && endOfReadings + nextch >= WritePointer)
                    {
                        nextch = WritePointer - endOfReadings;
                        // When not busy or in error, the block before WritePointer stops one
                        // reading short if WritePointer is not on a block boundary.
                        if (!(LTStatus.HasFlag(StatusFlags.Busy) || LTStatus.HasFlag(StatusFlags.Error)))
                            if (nextch > 1 && WritePointer % valueNum != 0)
                                nextch--;
                    }
                    // The block ends one reading before StartPointer, so the reading at the limit
                    // is never part of a normal block.
                    if (endOfReadings < StartPointer && endOfReadings + nextch >= StartPointer)
                    {
                        nextch = StartPointer - endOfReadings - 1;
                    }
                    // Blocks are clamped to EndIndex. An index already past EndIndex gives nextch
                    // 0 and is then stepped over one at a time.
                    if (endOfReadings + nextch > EndIndex)
                    {
                        if (endOfReadings > EndIndex)
                            nextch = 0;
                        else
                            nextch = EndIndex - endOfReadings;
                    }
                    if (nextch == 0)
                        endOfReadings++;
                    else
                    {
                        // The block would run past the bytes held in RawData. The walk stops after
                        // this block, and the method later returns MEMORY_CHECKSUM_ERROR.
                        if ((System.Convert.ToInt32(endOfReadings * structLen + nextMemoryAddr) + System.Convert.ToInt32(nextch * structLen) > RawData.Count))
                        {
                            foundStartDate = true;

                            int r1 = System.Convert.ToInt32(RawData.Count - (endOfReadings * structLen + nextMemoryAddr));
                            if (r1 <= 0)
                                break;

                            // The block shrinks to the whole slots that fit while leaving two
                            // bytes for a checksum. With 10 bytes left and structLen 4, (10 - 2) /
                            // 4 = 2 readings. One byte left gives (1 - 2) / 4 = 0, because integer
                            // division truncates toward zero.
                            nextch = System.Convert.ToUInt32((r1 - 2) / structLen);
                        }

                        // readingsData holds the raw bytes of the block's nextch slots and feeds
                        // the checksum calculations below. Each slot is also decoded separately
                        // into readingsSensor.
                        List<byte> readingsData = RawData.GetRange(System.Convert.ToInt32(endOfReadings * structLen + nextMemoryAddr), System.Convert.ToInt32(nextch * structLen));
                        List<SensorReading> readingsSensor = new List<SensorReading>();
                        for (Int32 j = 0; j < nextch; j++)
                        {
                            UInt32 readingAddress = System.Convert.ToUInt32(endOfReadings * structLen + nextMemoryAddr + (j * structLen));

                            readingsSensor.Add(GetSensorReading(readingAddress, attr, ref PInfo, 0));
                        }

                        List<byte> checksumAtReadingsEnd = new List<byte>();
                        List<byte> prevChecksumData = new List<byte>();

                        // blockEnd is the reading index whose slot holds the checksum for this
                        // block. When the block ends exactly at StartPointer, the checksum sits
                        // one slot earlier.
                        blockEnd = endOfReadings + nextch;
                        if (blockEnd == StartPointer)
                            blockEnd--;

                        // While the logger is busy or in error, a checksum slot at or past the
                        // write position is handled in three ways. If the block reached EndIndex
                        // or the end of RawData, the checksum is read from the start of the
                        // reading area and blockEnd is reset to 0. If the slot is held, its own
                        // bytes are used. Otherwise two zero bytes stand in.
                        if (blockEnd >= WritePointer && (LTStatus.HasFlag(StatusFlags.Busy) || LTStatus.HasFlag(StatusFlags.Error)))
                        {
                            if (blockEnd >= EndIndex || (blockEnd * structLen + nextMemoryAddr) >= RawData.Count)
                            {
                                checksumAtReadingsEnd = RawData.GetRange(System.Convert.ToInt32(nextMemoryAddr), 2);
                                blockEnd = 0;
                            }
                            else if (RawData.Count >= ((blockEnd * structLen) + nextMemoryAddr + 2))
                                checksumAtReadingsEnd = RawData.GetRange(System.Convert.ToInt32((blockEnd * structLen) + nextMemoryAddr), 2);
                            else
                                checksumAtReadingsEnd.AddRange(new byte[2]);
                        }
                        else
                        {
                            // Otherwise, a block that reaches EndIndex takes its checksum from the
                            // start of the reading area. blockEnd becomes 0 unless both this slot
                            // and the write position lie beyond MemorySize.
                            if (blockEnd >= EndIndex)
                            {
                                checksumAtReadingsEnd = RawData.GetRange(System.Convert.ToInt32(nextMemoryAddr), 2);
                                if (!(blockEnd * structLen + nextMemoryAddr > MemorySize && WritePointer * structLen + nextMemoryAddr > MemorySize))
                                    blockEnd = 0;
                            }
                            else if (RawData.Count >= ((blockEnd * structLen) + nextMemoryAddr + 2))
                                checksumAtReadingsEnd = RawData.GetRange(System.Convert.ToInt32((blockEnd * structLen) + nextMemoryAddr), 2);
                            else if (WritePointer == blockEnd)
                            {
                                // Here the checksum slot is the write position but is not fully in
                                // RawData, so the block gives up its last reading. That reading is
                                // removed, the checksum is read from the slot before, and
                                // readingsData loses one slot.
                                readingsSensor.RemoveAt(readingsSensor.Count - 1);
                                blockEnd--;
                                checksumAtReadingsEnd = RawData.GetRange(System.Convert.ToInt32(blockEnd * structLen + nextMemoryAddr), 2);
                                readingsData = RawData.GetRange(System.Convert.ToInt32(endOfReadings * structLen + nextMemoryAddr), System.Convert.ToInt32((nextch - 1) * structLen));
                            }
                            else
                                checksumAtReadingsEnd.AddRange(new byte[2]);

                            // Increasing nextch by one makes the step at the end of the loop also
                            // pass over the checksum slot. For example, index 10 with 54 readings
                            // moves on to 65.
                            nextch++;
                        }

                        // prevChecksumData refers to the same list as logHeader, not a copy.
                        prevChecksumData = logHeader;

                        byte[] fword;

                        // Two tests decide a block's validity, and either match is enough. The
                        // first compares the stored end checksum with the end checksum of the data
                        // plus the first byte derived from blockEnd. The second compares the
                        // header checksum with the data's own GetLLChecksumCalc checksum.
                        byte[] prevChecksumtemp = ByteConverter.GetLLChecksumCalc(readingsData.ToArray());
                        byte[] digestTemp = ByteConverter.GetChecksumCalc(blockEnd, false);

                        readingsData.Add(digestTemp[0]);
                        bool foundMatch = true;

                        fword = ByteConverter.GetEndChecksumCalc(readingsData.ToArray());
                        // Neither test passed. From here on, foundMatch stays true only while
                        // every retry also fails, so it marks a block that is still unmatched.
                        if (((checksumAtReadingsEnd[0] != fword[0]) || (checksumAtReadingsEnd[1] != fword[1]))
                            && ((prevChecksumData[0] != prevChecksumtemp[0]) || (prevChecksumData[1] != prevChecksumtemp[1])))
                        {
                            // When the block is not full length, the first retry widens it by the
                            // reading in the checksum slot. It then tests again against the
                            // checksum in the following slot.
                            if (nextch != EndIndex - endOfReadings + 1 && nextch != valueNum)
                            {
                                uint digestOffset = System.Convert.ToUInt32(blockEnd * structLen + nextMemoryAddr);
                                readingsSensor.Add(GetSensorReading(digestOffset, attr, ref PInfo, 0));
                                // Two bytes at the next slot are required. Without them, the
                                // previous fword and prevChecksumtemp are reused, so the widened
                                // test fails again.
                                if (RawData.Count > (blockEnd + 1) * structLen + nextMemoryAddr + 1)
                                {
                                    checksumAtReadingsEnd = RawData.GetRange(System.Convert.ToInt32((blockEnd + 1) * structLen + nextMemoryAddr), 2);
                                    List<byte> temp_reading_data = RawData.GetRange(System.Convert.ToInt32(endOfReadings * structLen + nextMemoryAddr), System.Convert.ToInt32((nextch + 1) * structLen));
                                    prevChecksumtemp = ByteConverter.GetLLChecksumCalc(temp_reading_data.ToArray());

                                    temp_reading_data.Add(digestTemp[0]);
                                    fword = ByteConverter.GetEndChecksumCalc(temp_reading_data.ToArray());
                                }

                                if (((checksumAtReadingsEnd[0] != fword[0]) || (checksumAtReadingsEnd[1] != fword[1]))
                                    && ((prevChecksumData[0] != prevChecksumtemp[0]) || (prevChecksumData[1] != prevChecksumtemp[1])))
                                {
                                    // Widening failed, so the added reading is removed again. If
                                    // more than one reading is left, the block is then narrowed by
                                    // one reading and checked against the checksum in the slot
                                    // before blockEnd.
                                    readingsSensor.RemoveAt(readingsSensor.Count - 1);
                                    if (readingsSensor.Count > 1)
                                    {
                                        SensorReading lastReading = readingsSensor[readingsSensor.Count - 1];
                                        readingsSensor.RemoveAt(readingsSensor.Count - 1);
                                        List<byte> temp_reading_data = RawData.GetRange(System.Convert.ToInt32(endOfReadings * structLen + nextMemoryAddr), System.Convert.ToInt32((nextch - 1) * structLen));
                                        prevChecksumtemp = ByteConverter.GetLLChecksumCalc(temp_reading_data.ToArray());

                                        temp_reading_data.Add(digestTemp[0]);
                                        fword = ByteConverter.GetEndChecksumCalc(temp_reading_data.ToArray());

                                        checksumAtReadingsEnd = RawData.GetRange(System.Convert.ToInt32((blockEnd - 1) * structLen + nextMemoryAddr), 2);
                                        // If narrowing also fails, the held-back reading is put
                                        // back. If it passes, that reading stays out of the
                                        // block's results.
                                        if (((checksumAtReadingsEnd[0] != fword[0]) || (checksumAtReadingsEnd[1] != fword[1]))
                                            && ((prevChecksumData[0] != prevChecksumtemp[0]) || (prevChecksumData[1] != prevChecksumtemp[1])))
                                            readingsSensor.Add(lastReading);
                                        else
                                        {
                                            foundMatch = false;
                                            readingValidity.Add(true);
                                            readingsValidated = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // The widened block matched, so the extra reading from the
                                    // checksum slot is kept.
                                    foundMatch = false;
                                    readingValidity.Add(true);
                                    readingsValidated = true;
                                }
                            }

                            // A last retry for unmatched blocks that are not full length: the
                            // appended byte is replaced by the two raw bytes of the checksum slot.
                            // The end checksum of that data is compared with the header checksum.
                            // On a mismatch, the reading taken from that slot is dropped again.
                            if (foundMatch)
                            {
                                if (nextch != EndIndex - endOfReadings + 1 && nextch != valueNum && RawData.Count >= ((blockEnd + 1) * structLen + nextMemoryAddr))
                                {
                                    readingsData = readingsData.GetRange(0, readingsData.Count - 1);
                                    uint digestOffset = System.Convert.ToUInt32(blockEnd * structLen + nextMemoryAddr);
                                    readingsSensor.Add(GetSensorReading(digestOffset, attr, ref PInfo, 0));
                                    readingsData.AddRange(RawData.GetRange(System.Convert.ToInt32(blockEnd * structLen + nextMemoryAddr), 2));
                                    digestTemp = ByteConverter.GetEndChecksumCalc(readingsData.ToArray());

                                    if ((prevChecksumData[0] != digestTemp[0]) || (prevChecksumData[1] != digestTemp[1]))
                                        readingsSensor.RemoveAt(readingsSensor.Count - 1);
                                    else
                                    {
                                        foundMatch = false;
                                        readingValidity.Add(true);
                                        readingsValidated = true;
                                    }
                                }
                            }
                            else
                            {
                                readingValidity.Add(true);
                                readingsValidated = true;
                            }

                            // Every check failed. The block's readings are kept but flagged
                            // NOTVALIDATED, and faultStart records the byte address of the first
                            // such block.
                            if (foundMatch)
                            {
                                if (faultStart == 0)
                                    faultStart = nextMemoryAddr + (endOfReadings * structLen);

                                // faultStart is clamped against downloadEndPoint. With
                                // downloadEndPoint 8192, a faultStart of 8100 exceeds 7936 and
                                // becomes 7935. A downloadEndPoint below 256 forces faultStart to
                                // 0.
                                if (downloadEndPoint < 256)
                                    faultStart = 0;
                                else if (faultStart > downloadEndPoint - 256)
                                    faultStart = downloadEndPoint - 257;

                                readingValidity.Add(false);
                                readingsValidated = false;
                            }
                        }
                        else
                        {
                            foundMatch = false;
                            readingValidity.Add(true);
                            readingsValidated = true;
                        }

                        // Every reading of the block gets the block's verdict. NOTVALIDATED is set
                        // or cleared on the first channel and, for firmware version 2, also on the
                        // second channel, which the log prints as humidity.
                        foreach (SensorReading sr in readingsSensor)
                        {
                            if (!readingsValidated)
                            {
                                sr.ReadingAttributes[0] |= READING_ATTRIBUTES.NOTVALIDATED;
                            }
                            else
                            {
                                sr.ReadingAttributes[0] &= ~(READING_ATTRIBUTES.NOTVALIDATED);
                            }
                            if (FirmwareVersion == 2)
                            {
                                if (!readingsValidated)
                                {
                                    sr.ReadingAttributes[1] |= READING_ATTRIBUTES.NOTVALIDATED;
                                }
                                else
                                {
                                    sr.ReadingAttributes[1] &= ~(READING_ATTRIBUTES.NOTVALIDATED);
                                }
                            }
                        }

                        rListSR.AddRange(readingsSensor);

                        // If the list is one short of PInfo.NumOfReadings after an unvalidated
                        // block, one more reading is decoded from the block's checksum slot and
                        // added with NOTVALIDATED. attr is local to this pass, so the flag does
                        // not carry over to later blocks.
                        if (rListSR.Count == PInfo.NumOfReadings - 1)
                            if (!readingsValidated)
                            {
                                attr |= READING_ATTRIBUTES.NOTVALIDATED;
                                rListSR.Add(GetSensorReading((blockEnd * structLen + nextMemoryAddr), attr, ref PInfo, 0));
                            }

                        // nextch includes the checksum slot when it was increased above.
                        endOfReadings += nextch;
                    }
                }
            }

            if (encrypt)
                if (WritePointer != 1 && !foundStartDate)
                {
                    // This finds where the pre-start readings end in the list, which has one entry
                    // missing per skipped block boundary. For example, with WritePointer 130 and
                    // valueNum 64: 130 - (129 / 64) - 1 = 127, before the two adjustments that
                    // follow.
                    uint StartOfPrestartLog = WritePointer - System.Convert.ToUInt32((WritePointer - 1) / valueNum) - 1;
                    // Continuing the example with StartPointer 100, 127 drops to 126. On a logger
                    // neither busy nor in error, 130 % 64 = 2 rather than 1, so it drops again to
                    // 125.
                    if (WritePointer > StartPointer && StartPointer > 0 && StartPointer % valueNum != 0)
                        StartOfPrestartLog--;
                    if (!(LTStatus.HasFlag(StatusFlags.Busy) || LTStatus.HasFlag(StatusFlags.Error)))
                        if (WritePointer % valueNum != 1)
                            StartOfPrestartLog--;

                    // rListSR must hold at least StartOfPrestartLog readings for these arrays and
                    // copies. Readings from StartOfPrestartLog on move to the front and the
                    // earlier ones move to the back. For example, of 200 readings with
                    // StartOfPrestartLog 125, the last 75 come first.
                    SensorReading[] other_readings = new SensorReading[rListSR.Count - StartOfPrestartLog];
                    SensorReading[] prestart_readings = new SensorReading[StartOfPrestartLog];

                    rListSR.CopyTo(System.Convert.ToInt32(StartOfPrestartLog), other_readings, 0, System.Convert.ToInt32(rListSR.Count - StartOfPrestartLog));
                    rListSR.CopyTo(0, prestart_readings, 0, System.Convert.ToInt32(StartOfPrestartLog));

                    rListSR.Clear();

                    rListSR.AddRange(other_readings);
                    rListSR.AddRange(prestart_readings);
                }

            // Timestamps are spaced back from the last reading, which keeps its own value.
            // LogInterval is divided by 1000 and used as seconds. With LogInterval 60000 and three
            // readings, the last is unchanged, the middle moves back 60 s and the first moves back
            // 120 s.
            if (rListSR.Count > 0)
            {
                for (int i = 0; i < rListSR.Count; i++)
                {
                    int index = rListSR.Count - 1 - i;
                    TimeSpan temp = new TimeSpan(0, 0, (Convert.ToInt32(PInfo.LogInterval / 1000) * i));
                    rListSR[index].TimeStamp = rListSR[index].TimeStamp - temp;
                }

            }


            // Counts are corrected only when the decoded count differs from NumOfReadings. The
            // started check runs first and rewrites NumOfReadings, so the prestart check then
            // compares against the new count.
            if (rListSR.Count != PInfo.NumOfReadings)
            {
                /* Update number of readings for Started and prestart */
                if (PInfo.NumOfReadings == PInfo.NumStartedReadings)
                {
                    PInfo.NumStartedReadings = Convert.ToUInt32(rListSR.Count);
                    PInfo.NumOfReadings = PInfo.NumStartedReadings;
                    if (rListSR.Count > 0)
                        PInfo.RecordStart = rListSR[0].TimeStamp;
                }

                if (PInfo.NumOfReadings == PInfo.NumPrestartReadings)
                {
                    PInfo.NumPrestartReadings = Convert.ToUInt32(rListSR.Count);
                    PInfo.NumOfReadings = PInfo.NumPrestartReadings;
                }
                // FirstReading is the first timestamp after rotation and spacing.
                if (rListSR.Count > 0)
                    PInfo.FirstReading = rListSR[0].TimeStamp;
            }

            // The readings are published before the result code is chosen, so callers see them
            // even when MEMORY_CHECKSUM_ERROR is returned.
            PInfo.Readings.AddRange(rListSR);
            PInfo.NumReadingStructs = Convert.ToUInt32(rListSR.Count);

            /* Start of sensor log */
            if (ReaderOptions.Instance.LogReadings)
            {
                // The text log has a header with the device and channel, then one line per
                // readingValidity entry, then one line per published reading. It is written only
                // when ReaderOptions enables LogReadings.
                StringBuilder reading_log_output = new StringBuilder();
                reading_log_output.Append(DeviceID.ToString() + " Channel: " + PInfo.ChannelInfo + ByteConverter.GetNewLine() + ByteConverter.GetNewLine() + "Byte#Read" + ByteConverter.GetNewLine());

                for (int i = 0; i < readingValidity.Count; i++)
                {
                    reading_log_output.Append(ResourceStrings.GetString(3387) + (i + 1).ToString() + " - " + readingValidity[i] + ByteConverter.GetNewLine());
                }

                /* Log out the reading temperature */
                for (int i = 0; i < PInfo.Readings.Count; i++)
                {
                    reading_log_output.Append(ByteConverter.GetNewLine() + (i + 1).ToString(ResourceStrings.GetString(3435)) + " Temp=" + string.Format("{0:0.00}", PInfo.Readings[i].Reading[0]));
                    if (FirmwareVersion == 2)
                    {
                        reading_log_output.Append(" Humidity=" + string.Format("{0:0.00}", PInfo.Readings[i].Reading[1]));
                    }
                    // The hh specifier gives a 12-hour hour with no AM/PM marker.
                    reading_log_output.Append(" dt=" + (PInfo.Readings[i].TimeStamp.ToString("dd/MM/yy hh:mm:ss")) + " " + "at=" + (PInfo.Readings[i].ReadingAttributes[0].ToString()));
                    if (FirmwareVersion == 2)
                    {
                        reading_log_output.Append(" " + (PInfo.Readings[i].ReadingAttributes[1].ToString()));
                    }
                }
                ByteConverter.SaveStringToFile(reading_log_output.ToString());
            }
            /* End of sensor log */
            if (foundStartDate)
                ret = ERROR_CODES.MEMORY_CHECKSUM_ERROR;
            
            return (ret);
        }

        /// <summary>
        /// Computes the end checksum of the bytes from ReadResponse and packs the two bytes with
        /// the first as the high byte, so {0x12, 0x34} becomes 0x1234. password_protected is only
        /// passed through to ReadResponse.
        /// </summary>
        internal UInt16 ComputeChecksum(FirmwareProfile LTInfo, Boolean password_protected = false)
        {
            byte[] checksum = ByteConverter.GetEndChecksumCalc(ReadResponse(LTInfo, password_protected).ToArray());

            return ((UInt16)((checksum[0] << 8) + checksum[1]));

        } 
    }
}
