/*
 * Stamps a first-use calibration date into the staged memory image and writes changed bytes of
 * that image to a device over a serial link. ApplyCalibration decides from ProductInfo and the
 * current RawData whether a date is due, and stages the date and command CRCs through
 * StagePendingBytes; it takes no serial argument. WriteChangedBlocks compares PendingData with
 * RawData byte by byte and sends only the differences, using a write pattern picked by
 * FirmwareVersion and, for version 12, by the serial side's FirmwareVersion. After a full pass
 * RawData takes on PendingData and PendingData is emptied; when a block write fails PendingData is
 * emptied and RawData is kept. ParseStatusReply reads a status reply, checks its CRC and unpacks
 * its flag bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FTD2XX_NET;
namespace Devices {
    internal abstract partial class CalibrationReaderBase : DeviceBase {
        /// <summary>
        /// Stages a calibration date only for a unit that has never been stamped and has started at
        /// most once. With no starts the date is today; with exactly one start it is the first
        /// reading's time. ignoreFirstStart makes a zero-start unit fall through both cases, so
        /// nothing is stamped.
        /// </summary>
        internal virtual void ApplyCalibration(
            FirmwareProfile profile,
            DraveFen.SDK.DraveFenIO.ProductInfo productInfo,
            Boolean ignoreFirstStart = false) {
            UInt32 numberOfStarts = productInfo.NumberOfStarts;
            UInt32 calibrationDateAddress = profile.CalibrationDateAddress[0];
            var manufactureDateValid = false;
            DateTime manufactureDate = ByteConverter.ReadManufactureDate(productInfo, ref manufactureDateValid);
            DateTime earliestManufactureDate = new DateTime(2019, 04, 1);
            // 547 days. For a unit made on day 0, a zero-start unit is stamped only up to day 546,
            // and a first reading only counts if taken before day 547.
            TimeSpan calibrationWindow = new TimeSpan(365 * 1 + 182, 0, 0, 0);
            // 367 days: a first reading is used only while today is earlier than that reading plus
            // this span, e.g. a reading on day 100 qualifies until day 466.
            TimeSpan firstReadingWindow = new TimeSpan(365 + 2, 0, 0, 0);
            // Any one of these conditions leaves the unit untouched: an unreadable or too-early
            // manufacture date, the TRID_FW flag, more than one start, or a CalInstallKey other
            // than 0 or 255.
            if (!manufactureDateValid ||
                manufactureDate < earliestManufactureDate ||
                productInfo.ExtraFlags.HasFlag(DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.TRID_FW) ||
                numberOfStarts > 1 ||
                ((CalInstallKey != 0) && (CalInstallKey != 255))) {
                return;
            }
            byte[] storedDate = GetByteRange(calibrationDateAddress, 2u, RawData);
            // Two bytes at the calibration-date address that decode to any real date mean a date
            // is already set, so an existing date is never overwritten.
            if (DecodeDate(ByteConverter.ToUInt(storedDate)) != DateTime.MinValue) {
                return;
            }
            DateTime today = DateTime.Today;
            var shouldSetDate = false;
            var DateToSet = DateTime.MinValue;
            if (numberOfStarts == 0 && !ignoreFirstStart) {
                if (today >= (manufactureDate + calibrationWindow)) {
                    shouldSetDate = false;
                } else {
                    shouldSetDate = true;
                    DateToSet = DateTime.Today;
                }
            } else if (numberOfStarts == 1) {
                // The first reading is trusted only if readings exist and the main log has not
                // wrapped.
                if (productInfo.NumOfReadings > 0) {
                    if (!productInfo.ReadingsFlag.HasFlag(DraveFen.SDK.DraveFenIO.READING_FLAGS.WRAPPED_MAIN_LOG)) {
                        var firstReading = productInfo.FirstReading;
                        if (firstReading < (manufactureDate + calibrationWindow)) {
                            if ((firstReading + firstReadingWindow) > today) {
                                shouldSetDate = true;
                                DateToSet = firstReading;
                            }
                        }
                    }
                }
            }
            if (shouldSetDate) {
                productInfo.Sensors[0].CalibratedOn = DateToSet;
                // Version 2 firmware gets the date at both date addresses plus CRCs of both stop
                // and start commands; other versions get one date and the start-command CRC.
                if (FirmwareVersion == 2) {
                    StagePendingBytes(profile.SecondaryCalibrationDateAddress[0],
                       EncodeDate(DateToSet));
                    StagePendingBytes(profile.CalibrationDateAddress[0],
                       EncodeDate(DateToSet));
                    StagePendingBytes(profile.StopCommandAddress[0],
                       ByteConverter.ComputeCrc(BuildStopCommand(profile, true).ToArray()));
                    StagePendingBytes(profile.StartCommandAddress[0],
                       ByteConverter.ComputeCrc(BuildStartCommand(profile, true).ToArray()));
                } else {
                    StagePendingBytes(profile.CalibrationDateAddress[0],
                       EncodeDate(DateToSet));
                    StagePendingBytes(profile.StartCommandAddress[0],
                       ByteConverter.ComputeCrc(BuildStartCommand(profile, true).ToArray()));
                }
            }
        }
        /// <summary>
        /// Reads a status reply and checks the CRC of the bytes chosen by Slice(reply, 4, 19)
        /// against reply[19] and reply[20]. A comms failure or CRC mismatch sets ErrorDetails and
        /// COMMS_ERROR; otherwise the header is stored and ErrorCode is returned as it already
        /// stood.
        /// </summary>
        DraveFen.SDK.DraveFenIO.ERROR_CODES ParseStatusReply(SerialDeviceBase serial) {
            var reply = serial.ReadData(0, 2);
            if (serial.LastCommError != CommError.DRAVEFEN_COMM_SUCCESS ||
               reply == null) {
                ErrorDetails = serial.LastCommError.ToString(ResourceStrings.GetString(2787)) + ResourceStrings.GetString(473) + ErrorDetails;
                ErrorCode = DraveFen.SDK.DraveFenIO.ERROR_CODES.COMMS_ERROR;
                return ErrorCode;
            }
            var crc = ByteConverter.ComputeCrc(ArrayExtensions.Slice(reply, 4, 19));
            if ((crc[0] != reply[19]) ||
               (crc[1] != reply[20])) {
                ErrorDetails = ResourceStrings.GetString(8736);
                ErrorCode = DraveFen.SDK.DraveFenIO.ERROR_CODES.COMMS_ERROR;
                return ErrorCode;
            }
            // Offsets below are within the sliced header: its bytes 4, 5 and 6 become LTStatus,
            // AlertStatus and UStatus.
            reply = ArrayExtensions.Slice(reply, 4, 21);
            HeaderBytes = reply;
            LTStatus = (StatusFlags)(Convert.ToInt32(reply[4]));
            AlertStatus = (DeviceFlags2)(Convert.ToInt32(reply[5]));
            UStatus = (AccessFlags)(Convert.ToInt32(reply[6]));
            return ErrorCode;
        }
        /// <summary>
        /// PendingData must be as long as RawData; a length mismatch returns INTERNAL_MEMORY_ERROR
        /// with both lists kept as they are.
        /// </summary>
        internal DraveFen.SDK.DraveFenIO.ERROR_CODES WriteChangedBlocks(SerialDeviceBase serial, FirmwareProfile profile) {
            var result = DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
            var trimming = false;
            var trimIndex = 0;
            UInt32 blockStart = 0;
            var block = new List<Byte>();
            if (PendingData.Count == 0) {
                return result;
            } else if (RawData.Count != PendingData.Count) {
                return DraveFen.SDK.DraveFenIO.ERROR_CODES.INTERNAL_MEMORY_ERROR;
            }

            // Version 8, and version 12 on a serial device reporting version 5, write two fixed
            // regions instead of tracking each change.
            if ((FirmwareVersion == 8) || ((FirmwareVersion == 12) && (serial.FirmwareVersion == 5))) {
                var firstDiff = -1;
                for (int i = 0; i < PendingData.Count; ++i) {
                    if ((PendingData[i] != RawData[i]) &&
                        (firstDiff == -1)) {
                        firstDiff = i;
                        break;
                    }
                }
                if (firstDiff == -1) {
                    return result;
                }
                //-- broke up writes between config area and rapid
                if (firstDiff < 1296) {
                    // A first change from 1281 to 1295 is moved back to 1280, so this write covers
                    // at least 1280 to 1295; a first change at 1296 or beyond skips it.
                    if (firstDiff > 1280) {
                        firstDiff = 1280;
                    }
                    result = serial.WriteCommand((uint)firstDiff,
                    PendingData.GetRange(firstDiff, 1296 - firstDiff),
                    ReadMode.Single, 2);
                    if (result != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS) {
                        PendingData.Clear();
                        return result;
                    }
                }
                // Once any byte differs, the whole span from RapidAreaAddress up to 3440 is
                // rewritten, changed or not.
                firstDiff = (int)profile.RapidAreaAddress[0];
                result = serial.WriteCommand(profile.RapidAreaAddress[0],
                    PendingData.GetRange(firstDiff, 3440 - firstDiff),
                    ReadMode.Single, 2);
                if (result != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS) {
                    PendingData.Clear();
                    return result;
                }
            } else if ((FirmwareVersion > 5) && (FirmwareVersion < 8)) {
                // Versions 6 and 7 send one span from the first to the last changed byte,
                // unchanged bytes between included; changes at 10 and 14 give a 5-byte write at
                // 10.
                var firstDiff = -1;
                var lastDiff = -1;
                for (var index = 0; index < PendingData.Count; ++index) {
                    if (PendingData[index] != RawData[index]) {
                        if (firstDiff == -1) {
                            firstDiff = index;
                        } else {
                            lastDiff = index;
                        }
                    }
                }
                if (firstDiff == -1) {
                    return result;
                }
                // With a single change, lastDiff was never set, so the span is that one byte.
                if (lastDiff == -1) {
                    lastDiff = firstDiff;
                }

                result = serial.WriteCommand((UInt32)firstDiff,
                    PendingData.GetRange(firstDiff, lastDiff + 1 - firstDiff),
                    ReadMode.Single, 2);
                if (result != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS) {
                    PendingData.Clear();
                    return result;
                }
            } else if (FirmwareVersion == 4) {
                // Version 4 cuts writes at 32-byte boundaries. Changes at 3 and 5 start a block at
                // 3 that grows to index 31; the trim then drops 31 down to 6, and 3 bytes are
                // written at 3. Index 32 starts fresh only when another change appears.
                for (var index = 0; index < PendingData.Count; ++index) {
                    if ((PendingData[index] != RawData[index]) ||
                       (block.Count != 0)) {
                        if (block.Count == 0) {
                            blockStart = Convert.ToUInt32(index);
                        }
                        block.Add(PendingData[index]);
                        if ((((index + 1) % 32) == 0) ||
                            (index == PendingData.Count - 1)) {
                            trimming = true;
                            trimIndex = index;
                            // Trailing unchanged bytes are dropped so each write ends on a changed
                            // byte.
                            while (trimming) {
                                if (PendingData[trimIndex] == RawData[trimIndex]) {
                                    block.RemoveAt(block.Count - 1);
                                    --trimIndex;
                                } else {
                                    trimming = false;
                                }
                            }
                            result = serial.WriteCommand(
                                blockStart,
                                block,
                                ReadMode.Single, 2);
                            block.Clear();
                        }
                        if (result != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS) {
                            PendingData.Clear();
                            return result;
                        }
                    }
                }
            } else if ((FirmwareVersion < 6) ||
                       ((FirmwareVersion == 12) && (serial.FirmwareVersion != 5))) {
                // Version 12 here always means a serial device not on version 5, and MaxTransmit
                // is set to 15 for it.
                if (FirmwareVersion == 12) {
                    if (serial.FirmwareVersion != 5) {
                        MaxTransmit = 15;
                    }
                }
                for (var index = 0; index < PendingData.Count; ++index) {
                    if ((PendingData[index] != RawData[index]) ||
                       (block.Count != 0)) {
                        if (block.Count == 0) {
                            blockStart = Convert.ToUInt32(index);
                        }
                        block.Add(PendingData[index]);
                        // A block is flushed at a 64-byte boundary (versions below 5 only), when
                        // the block plus five reaches MaxTransmit, when it reaches
                        // serial.MaxDataBytes, or at the last byte.
                        if (((index + 1) % 64 == 0 && FirmwareVersion < 5) ||
                            block.Count + 5 == MaxTransmit ||
                            block.Count == serial.MaxDataBytes ||
                            index == PendingData.Count - 1) {
                            trimming = true;
                            trimIndex = index;
                            while (trimming) {
                                if (PendingData[trimIndex] == RawData[trimIndex]) {
                                    block.RemoveAt(block.Count - 1);
                                    --trimIndex;
                                } else {
                                    trimming = false;
                                }
                            }
                            result = serial.WriteCommand(
                                blockStart,
                                block,
                                ReadMode.Single, 2);
                            block.Clear();
                        }
                        if (result != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS) {
                            PendingData.Clear();
                            return result;
                        }
                    }
                }
            } else {    //  FirmwareVersion will be at least 6
                // Remaining versions rewrite whole 128-byte pages: each page with a change is
                // erased via PageEraseAddress and then all 128 bytes are sent in ReadMode.Block
                // chunks.
                var retried = false;
                for (var index = 0; index < PendingData.Count; ++index) {
                    if (PendingData[index] != RawData[index]) {
                        // Index 300 falls in page 2, bytes 256 to 383, so PendingData must hold at
                        // least 384 bytes or the write stops with FLASH_WRITE_TRUNCATED.
                        var page = Convert.ToInt32(index / 128);
                        // The retry allowance is reset for every page.
                        retried = false;
                        if (PendingData.Count < ((page + 1) * 128)) {
                            result = DraveFen.SDK.DraveFenIO.ERROR_CODES.FLASH_WRITE_TRUNCATED;
                            PendingData.Clear();
                            return result;
                        }
                        ErrorCode = WriteByteAt(serial, EncodeCalibrationIndex(page), profile.PageEraseAddress[0]);
                        for (var pageIndex = (page * 128); pageIndex < ((page + 1) * 128); ++pageIndex) {
                            if (block.Count == 0) {
                                blockStart = Convert.ToUInt32(pageIndex);
                            }
                            block.Add(PendingData[Convert.ToInt32(pageIndex)]);
                            // Chunks are cut by the same MaxTransmit and MaxDataBytes limits, and
                            // always at the page end.
                            if (block.Count + 5 == MaxTransmit ||
                                block.Count == serial.MaxDataBytes ||
                                pageIndex == ((page + 1) * 128) - 1) {
                                result = serial.WriteCommand(
                                    blockStart,
                                    block,
                                    ReadMode.Block, 2);
                                block.Clear();
                            }
                            if (result != DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS) {
                                if (!retried) {
                                    //  This page has failed.  Erase and try again.
                                    ErrorCode = WriteByteAt(serial, EncodeCalibrationIndex(page), profile.PageEraseAddress[0]);
                                    block.Clear();
                                    // The loop's ++ then runs, so the retry resumes at the start of
                                    // the page. Each page gets a single retry.
                                    pageIndex = page * 128 - 1;
                                    retried = true;
                                    result = DraveFen.SDK.DraveFenIO.ERROR_CODES.SUCCESS;
                                } else {
                                    //  can't recover from second fail
                                    ErrorDetails = serial.ErrorDetails;
                                    PendingData.Clear();
                                    return result;
                                }
                            }
                        }
                        // Skips the rest of the page just written, so the outer loop resumes at
                        // the next page.
                        index = (page + 1) * 128 - 1;
                    }
                }
            }
            // The device now holds the staged image, so it becomes the new baseline.
            RawData.Clear();
            RawData.AddRange(PendingData);
            PendingData.Clear();
            MemorySource = ConnectionMode.Streaming;
            return result;
        }
        /// <summary>
        /// Argument order differs from WriteShortAddressByte, which takes the address first.
        /// </summary>
        internal DraveFen.SDK.DraveFenIO.ERROR_CODES WriteByteAt(SerialDeviceBase serial, byte value, uint address) {
            return serial.WriteShortAddressByte(address, value, 2);
        }
        /// <summary>
        /// Uses ReadMode.Continuous, unlike the Single and Block modes used in WriteChangedBlocks.
        /// </summary>
        internal DraveFen.SDK.DraveFenIO.ERROR_CODES WriteBytesAt(SerialDeviceBase serial, List<byte> data, uint address) {
            return serial.WriteCommand(address, data, ReadMode.Continuous, 2);
        }
    }
}
