/*
 * Works out how many logged readings a device holds, from its memory pointers (StartPointer,
 * WritePointer, EndIndex), the LTStatus flags and the ReadingsTotal/ReadingsWritten counters, and
 * writes the result into a ProductInfo passed by reference. First a started-reading count is
 * picked by status branch. Then, if a branch asked for it, a prestart count is derived from the
 * pointer gap and added to the total. Last, readings in a block the device has not yet closed are
 * removed, and the result goes to ApplyProductInfo. The method can change WritePointer and
 * StartPointer as it runs, so later steps read the adjusted values.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    abstract partial class CalibrationReaderBase : DeviceBase
    {

        /// <summary>
        /// Calculates the current number of readings.
        /// </summary>
        /// <param name="profile">firmware profile of the logger</param>
        /// <param name="productInfo">the structure with the  product info</param>
        internal virtual void UpdateReadingCount(FirmwareProfile profile, ref ProductInfo productInfo)
        {
            // Any pointer beyond EndIndex is clamped to EndIndex, so every later formula can
            // assume the pointer lies inside the memory range.
            if (WritePointer > EndIndex)
                WritePointer = EndIndex;
            // Records whether a branch wants the prestart count worked out in the pass that starts
            // at the bAdjustPrestart test near the end.
            bool bAdjustPrestart = false;
            // blockSize is integer 256 / Parameters[1], so a zero parameter throws
            // DivideByZeroException; a parameter of 2 gives 128, and blockSize - 1 (127) then
            // serves as the in-block offset mask.
            uint startedBlock = profile.Parameters[1];
            uint blockSize = Convert.ToUInt32(256 / startedBlock);

            // Check to see if LT40N has wrapped.
            if (WritePointer < StartPointer && !(LTStatus.HasFlag(StatusFlags.Locked) || LTStatus.HasFlag(StatusFlags.Paused) || LTStatus.HasFlag(StatusFlags.Connected)))
            {
                // One slot per whole block is dropped, plus one more when the pointer is on the
                // block's last slot. With blockSize 128: WritePointer 300 gives 300 - 2 - 0 = 298,
                // and WritePointer 255 gives 255 - 1 - 1 = 253.
                productInfo.NumOfReadings = Convert.ToUInt32(WritePointer - Convert.ToUInt32(WritePointer / blockSize) - ((WritePointer & (blockSize - 1)) != (blockSize - 1) ? 0 : 1));

                // Clearing StartPointer in both branches keeps the later StartPointer == 1 and
                // StartPointer == 0 tests from acting on a stale limit.
                if (LTStatus.HasFlag(StatusFlags.Busy))
                {
                    productInfo.NumPrestartReadings = productInfo.NumOfReadings;
                    StartPointer = 0;
                    bAdjustPrestart = true;
                }
                else
                {
                    productInfo.NumStartedReadings = productInfo.NumOfReadings;
                    StartPointer = 0;
                    bAdjustPrestart = false;
                }
            }
            else if (LTStatus.HasFlag(StatusFlags.Locked)) //if wrapped
            {
                // With Locked set, the whole range up to EndIndex is counted. One slot per
                // GetSampleLimit() block is subtracted, plus one when EndIndex is not on a block
                // boundary.
                productInfo.NumOfReadings = Convert.ToUInt32(EndIndex - Convert.ToUInt32(EndIndex / GetSampleLimit()) - ((EndIndex & (GetSampleLimit() - 1)) <= 0 ? 0 : 1));
                bAdjustPrestart = false;
            }
            else
            {
                // Busy, or Connected before a start position exists, means no started readings
                // yet; any readings are counted later as prestart.
                if ((LTStatus.HasFlag(StatusFlags.Busy)) || (LTStatus.HasFlag(StatusFlags.Connected) && StartPointer == 0)) //if not wrapped
                {
                    productInfo.NumOfReadings = 0;
                    bAdjustPrestart = true;
                }
                else if (LTStatus.HasFlag(StatusFlags.Paused))
                {
                    // Counts from StartPointer to WritePointer, going through EndIndex when the
                    // write has wrapped past the start, and drops one slot per block crossed. If
                    // GetSampleLimit() returns 128, Start 100 and Write 400 give 300 + 0 - 3 =
                    // 297.
                    if (StartPointer > WritePointer)
                        productInfo.NumOfReadings = EndIndex - StartPointer + WritePointer - 1 + Convert.ToUInt16(StartPointer / GetSampleLimit()) - Convert.ToUInt16(EndIndex / GetSampleLimit()) - Convert.ToUInt16(WritePointer / GetSampleLimit());
                    else
                        productInfo.NumOfReadings = WritePointer - StartPointer + Convert.ToUInt16(StartPointer / GetSampleLimit()) - Convert.ToUInt16(WritePointer / GetSampleLimit());
                    bAdjustPrestart = true;
                }
                else if (LTStatus.HasFlag(StatusFlags.Ready))
                {
                    productInfo.NumOfReadings = 0;
                    bAdjustPrestart = true;
                }
                else
                {
                    // Fallback count is the not-yet-written remainder of ReadingsTotal, used only
                    // when the pointer has moved and the remainder is positive.
                    if (WritePointer > 0 && ReadingsTotal > ReadingsWritten)
                        productInfo.NumOfReadings = ReadingsTotal - ReadingsWritten;
                    else
                        productInfo.NumOfReadings = 0;
                    // Prestart is worth computing only while this count is below the range
                    // capacity: EndIndex, minus one slot per block, minus one more if StartPointer
                    // is set.
                    bAdjustPrestart = productInfo.NumOfReadings < EndIndex - Convert.ToUInt16(EndIndex / GetSampleLimit()) - (StartPointer > 0 ? 1 : 0);

                    // A single reading is reported when the write pointer has moved exactly one
                    // slot from a zero start and none of the listed status flags is set.
                    if (WritePointer == 1 && StartPointer == 0 && (!(LTStatus.HasFlag(StatusFlags.Reserved) || LTStatus.HasFlag(StatusFlags.Locked) || LTStatus.HasFlag(StatusFlags.Error) || LTStatus.HasFlag(StatusFlags.Busy) || LTStatus.HasFlag(StatusFlags.Connected) || LTStatus.HasFlag(StatusFlags.Ready))))
                    {
                        productInfo.NumOfReadings = 1;
                        bAdjustPrestart = false;
                    }
                    else if (ReadingsWritten > 0 && !(LTStatus.HasFlag(StatusFlags.Reserved) || LTStatus.HasFlag(StatusFlags.Error) || LTStatus.HasFlag(StatusFlags.Busy) || LTStatus.HasFlag(StatusFlags.Ready)))
                    {
                        uint uiTmpBlock;
                        if (StartPointer >= WritePointer)
                            uiTmpBlock = EndIndex - StartPointer + WritePointer - 1 + Convert.ToUInt16(StartPointer / GetSampleLimit()) - Convert.ToUInt16(EndIndex / GetSampleLimit()) - Convert.ToUInt16(WritePointer / GetSampleLimit());
                        else
                            uiTmpBlock = WritePointer - StartPointer + Convert.ToUInt16(StartPointer / GetSampleLimit()) - Convert.ToUInt16(WritePointer / GetSampleLimit());

                        // The pointer-based span replaces the counter-based count only if it is
                        // larger and still below ReadingsTotal. Otherwise a checksum of 65535 with
                        // a span of one forces zero.
                        if (productInfo.NumOfReadings < uiTmpBlock && uiTmpBlock < ReadingsTotal)
                            productInfo.NumOfReadings = uiTmpBlock;
                        else if (ComputeChecksum(profile) == 65535 && uiTmpBlock == 1)
                            productInfo.NumOfReadings = 0;
                    }

                    //if logger is LT40 or LT50 with firmware < v3.0 readings was smaller by max (128-1) when last ptr is 0x7F
                    else if (ReadingsWritten == 0 && FirmwareVersion == 1 && RevisionMajor < 3
                        && !(LTStatus.HasFlag(StatusFlags.Reserved)
                        || LTStatus.HasFlag(StatusFlags.Error)
                        || LTStatus.HasFlag(StatusFlags.Busy)
                        || LTStatus.HasFlag(StatusFlags.Ready)))
                    {
                        // This branch divides by a fixed 128 where the others call
                        // GetSampleLimit().
                        if (StartPointer >= WritePointer)
                        {
                            productInfo.NumOfReadings = EndIndex - StartPointer + WritePointer - 1 + Convert.ToUInt16(StartPointer / 128) - Convert.ToUInt16(EndIndex / 128) - Convert.ToUInt16(WritePointer / 128);
                            // Equal pointers lose one more reading than the wrapped formula gives.
                            if (StartPointer == WritePointer)
                                productInfo.NumOfReadings--;
                            else if (!(LTStatus.HasFlag(StatusFlags.Locked) || LTStatus.HasFlag(StatusFlags.Connected))
                                && ReadingsWritten == 0
                                && ReadingsTotal + 1 == productInfo.NumOfReadings)
                                productInfo.NumOfReadings--;
                        }
                        else if (productInfo.NumOfReadings != ReadingsTotal)
                        {
                            uint uiTmpBlock = (WritePointer - StartPointer) + Convert.ToUInt16(StartPointer / 128) - Convert.ToUInt16(WritePointer / 128);
                            // Near the end of memory, and while not Locked, a span exactly one
                            // above the current count is taken down by one so that it matches.
                            if (!LTStatus.HasFlag(StatusFlags.Locked)
                                && WritePointer >= EndIndex - 1
                                && uiTmpBlock == productInfo.NumOfReadings + 1)
                            {
                                uiTmpBlock--;
                            }
                            productInfo.NumOfReadings = uiTmpBlock;
                        }
                    }
                    else if (LTStatus.HasFlag(StatusFlags.Reserved) || LTStatus.HasFlag(StatusFlags.Error) || LTStatus.HasFlag(StatusFlags.Busy) || LTStatus.HasFlag(StatusFlags.Ready) || StartPointer != 0)
                    {
                        // The span uses blockSize, not GetSampleLimit(), and wraps through
                        // EndIndex when WritePointer is not past StartPointer.
                        uint uiTmpBlock = WritePointer > StartPointer ? WritePointer - StartPointer + Convert.ToUInt16(StartPointer / blockSize) - Convert.ToUInt16(WritePointer / blockSize) :
                            (EndIndex - (StartPointer - WritePointer)) + Convert.ToUInt16(StartPointer / blockSize) - Convert.ToUInt16(EndIndex / blockSize) - Convert.ToUInt16(WritePointer / blockSize);
                        if (!LTStatus.HasFlag(StatusFlags.Locked) && WritePointer >= EndIndex - 1 && uiTmpBlock == productInfo.NumOfReadings + 1)
                            uiTmpBlock--;

                        // A count above the span is clamped to it. A lower count with no start
                        // position sets StartPointer to the difference instead. With a span of
                        // 300, a count of 100 and blockSize 128, StartPointer becomes 200, then
                        // 200 - (1 + 1) = 198.
                        if (productInfo.NumOfReadings > uiTmpBlock)
                            productInfo.NumOfReadings = uiTmpBlock;
                        else if (productInfo.NumOfReadings < uiTmpBlock && StartPointer == 0)
                        {
                            StartPointer = (uiTmpBlock - productInfo.NumOfReadings);
                            StartPointer -= StartPointer / blockSize + 1; //readings on the very first block do not have a flag    
                        }
                    }
                }
            }
            // These bits are only ORed in and never cleared, so flags already set by the caller
            // stay in place.
            if (LTStatus.HasFlag(StatusFlags.Connected))
                productInfo.ReadingsFlag |= READING_FLAGS.WRAPPED_PRESTART_LOG;
            if (LTStatus.HasFlag(StatusFlags.Locked))
                productInfo.ReadingsFlag |= READING_FLAGS.WRAPPED_MAIN_LOG;

            // The started count is captured here, before the prestart count is added into
            // NumOfReadings.
            productInfo.NumStartedReadings = productInfo.NumOfReadings;
            // A StartPointer of 1 without Connected means no prestart readings, whatever an
            // earlier branch asked for.
            if (StartPointer == 1 && !LTStatus.HasFlag(StatusFlags.Connected))
            {
                productInfo.NumPrestartReadings = 0;
                bAdjustPrestart = false;
            }
            // Prestart is skipped when no start position is set but started readings already
            // exist.
            if ((bAdjustPrestart && !(StartPointer == 0 && productInfo.NumOfReadings > 0)))
            {
                if (StartPointer >= WritePointer)
                {
                    // The prestart region lies in the gap between WritePointer and StartPointer,
                    // less one slot, or is empty when the pointers meet.
                    productInfo.NumPrestartReadings = StartPointer == WritePointer ? 0 : StartPointer - WritePointer - 1;

                    //Reduce the readings by one block if requested prestarted ors log is wrapped and current readwrite pointer is at the end of a block
                    var usTmpReadWritePointerBlock = Convert.ToInt32(((StartPointer & 1) <= 0 ? ((StartPointer & Convert.ToUInt32(GetSampleLimit() - 1)) <= 0 ? StartPointer - 1 : StartPointer) : StartPointer - 2) / GetSampleLimit());
                    var usTmpNumOfReadingsBlock = Convert.ToInt32(WritePointer / GetSampleLimit());
                    // One slot is removed per block between the block of StartPointer (set back by
                    // one or two slots per its low bits) and the block of WritePointer. If
                    // GetSampleLimit() returns 128, Start 300 and Write 100 give 199 - (2 - 0) =
                    // 197.
                    if (usTmpReadWritePointerBlock != usTmpNumOfReadingsBlock)
                        productInfo.NumPrestartReadings = Convert.ToUInt32(productInfo.NumPrestartReadings - (usTmpReadWritePointerBlock - usTmpNumOfReadingsBlock));

                }
                else if (productInfo.ReadingsFlag.HasFlag(READING_FLAGS.WRAPPED_PRESTART_LOG))
                {
                    if (productInfo.NumOfReadings > 0)
                    {
                        // Two slots are dropped at the start edge unless StartPointer - 1 sits on
                        // a block boundary or on offset 127, in which case one is dropped.
                        bool adjustPrestart = (((((StartPointer - 1) & (GetSampleLimit() - 1)) > 0) && (((StartPointer - 1) & (GetSampleLimit() - 1)) != 127)) ? true : false);
                        // Prestart wrapped: count the slots below StartPointer plus those from
                        // WritePointer to EndIndex, each less one slot per block.
                        productInfo.NumPrestartReadings = Convert.ToUInt32(StartPointer - (adjustPrestart ? 2 : 1));
                        productInfo.NumPrestartReadings -= (uint)(StartPointer / GetSampleLimit());
                        productInfo.NumPrestartReadings += (uint)(EndIndex - WritePointer);
                        productInfo.NumPrestartReadings -= (uint)((EndIndex / GetSampleLimit()) - (WritePointer / GetSampleLimit()));
                    }
                    else
                    {
                        // With no started readings, the whole range except one slot and the
                        // per-block slots counts as prestart.
                        productInfo.NumPrestartReadings = EndIndex - 1;
                        productInfo.NumPrestartReadings -= (uint)(EndIndex / GetSampleLimit());
                    }
                }
                else
                {
                    if (productInfo.NumOfReadings > 0)
                    {
                        // The edge slot is kept (offset 0) when StartPointer - 1 is block-aligned
                        // or on a block's last slot, and dropped otherwise.
                        var usTempOfEndRange = (((StartPointer - 1) & (GetSampleLimit() - 1)) <= 0 || ((StartPointer - 1) & (GetSampleLimit() - 1)) == (GetSampleLimit() - 1) ? 0 : 1);
                        productInfo.NumPrestartReadings = Convert.ToUInt32(StartPointer - usTempOfEndRange);
                        productInfo.NumPrestartReadings -= Convert.ToUInt32(StartPointer / GetSampleLimit());
                    }
                    else
                    {
                        // Without a start position the write pointer marks the end of the prestart
                        // data.
                        productInfo.NumPrestartReadings = StartPointer > 0 ? StartPointer : WritePointer;
                        productInfo.NumPrestartReadings -= Convert.ToUInt32(productInfo.NumPrestartReadings / GetSampleLimit());
                    }
                }
            }
            else
                productInfo.NumPrestartReadings = 0;

            // NumOfReadings now holds the total; NumStartedReadings and NumPrestartReadings keep
            // the parts.
            productInfo.NumOfReadings += productInfo.NumPrestartReadings;

            if (LTStatus.HasFlag(StatusFlags.Connected) || LTStatus.HasFlag(StatusFlags.Locked) ||
                //if a full block is missing and is not yet detected by the logger
                WritePointer + 1 < StartPointer || (WritePointer == 1 && StartPointer == 0 && productInfo.NumStartedReadings > 1))
            {
                //if readwrite pointer is block aligned don't change anything else remove the full block on readw pointer
                int missingBlock;
                // A block-aligned write pointer has no partial block to remove.
                if ((WritePointer & (Convert.ToUInt32(GetSampleLimit() - 1))) <= 0)
                {
                    missingBlock = 0;
                }
                else
                {
                    // Distance to the next block boundary. If GetSampleLimit() returns 128,
                    // WritePointer 300 gives 3 * 128 - 300 = 84 readings removed.
                    missingBlock = (int)((WritePointer + GetSampleLimit()) / GetSampleLimit() * GetSampleLimit() - WritePointer);
                }
                uint numReadingsMissing = (uint)missingBlock;

                //overlap
                if ((WritePointer + numReadingsMissing > StartPointer) && (WritePointer < StartPointer))
                {
                    // The removal must not run into data at StartPointer. It stops there, one slot
                    // short when StartPointer is on a block's last slot.
                    numReadingsMissing = StartPointer - WritePointer;
                    if (((StartPointer & (GetSampleLimit() - 1))) == (GetSampleLimit() - 1))
                        numReadingsMissing--;
                }
                else if ((WritePointer + numReadingsMissing > EndIndex))
                {
                    // The removal must not go past the end of memory.
                    numReadingsMissing = EndIndex - WritePointer;
                }

                productInfo.NumOfReadings -= numReadingsMissing;
                if (productInfo.NumPrestartReadings > 0)
                {
                    // Missing readings come out of the prestart count first.
                    uint uiTmp = Math.Min(numReadingsMissing, productInfo.NumPrestartReadings);
                    productInfo.NumPrestartReadings -= uiTmp;
                    numReadingsMissing -= uiTmp;
                }

                // What is left after the prestart share is taken from NumStartedReadings, unless
                // the prestart count still exceeds it.
                if (productInfo.NumPrestartReadings > numReadingsMissing)
                    productInfo.NumPrestartReadings -= numReadingsMissing;
                else
                    productInfo.NumStartedReadings -= numReadingsMissing;
            }

            // All count fields and flags are final here before the structure goes to
            // ApplyProductInfo.
            ApplyProductInfo(profile, ref productInfo);
        }
    }
}
