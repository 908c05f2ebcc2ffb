/*
 * Derives values from a firmware profile's memory layout: how many records fit in the log memory,
 * whether the stored two-byte checksum matches the one computed from the response, and a record's
 * timestamp. Each method reads offsets from the profile together with state on the base class
 * (LogBufferSize, RawData, WritePointer, ProductTimeStart).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Devices
{
    internal abstract partial class CalibrationReaderBase : DeviceBase
    {
        protected virtual uint ComputeAvailableSpace(FirmwareProfile profile)
        {
            int bufferSize = Convert.ToInt32(LogBufferSize);
            int recordSize = Convert.ToInt32(profile.MemoryLayout[1]);
            // A zero record size returns 0 before any division by it.
            if (recordSize == 0)
            {
                return 0;
            }
            // Picks the smallest tier of 8, 16, 32, 88 or 200 KiB for which bufferSize does not
            // exceed tier/recordSize, then divides what is left after subtracting MemoryLayout[0]
            // by recordSize. Example: bufferSize 300 and recordSize 64 exceed 128 and 256 but not
            // 512, so the tier is 32768 bytes and, with MemoryLayout[0] of 0, the result is 512.
            return Convert.ToUInt32((
                        (
                            ((bufferSize > ((8 * 1024) / recordSize)) ?
                                ((bufferSize > ((16 * 1024) / recordSize)) ?
                                    ((bufferSize > ((32 * 1024) / recordSize)) ?
                                        ((bufferSize > ((88 * 1024) / recordSize)) ?
                                                    ((200 * 1024)) :
                                        (88 * 1024)) :
                                (32 * 1024)) :
                            (16 * 1024)) :
                        (8 * 1024))
                    ) - profile.MemoryLayout[0]) / (recordSize));
        }

        internal virtual bool HasValidSignature(FirmwareProfile profile)
        {
            var tempArr = ReadResponse(profile).ToArray();
            var Tempvalue = ByteConverter.ComputeChecksum(tempArr);

            // Both stored bytes at SignatureOffset[0] and the byte after it must equal the first
            // two checksum bytes.
            if (RawData[Convert.ToInt32(profile.SignatureOffset[0])] == Tempvalue[0])
            {
                if (RawData[Convert.ToInt32(profile.SignatureOffset[0] + 1)] == Tempvalue[1])
                {
                    return true;
                }
            }
            return false;
        }

        internal virtual DateTime ReadTimestamp(FirmwareProfile profile, List<byte> memory)
        {
            // The byte at TimestampHighOffset comes first, then TimestampRange[1] bytes starting
            // at TimestampRange[0]; the resulting number is seconds after ProductTimeStart.
            List<byte> timestampBytes = new List<byte>
            {
                memory[Convert.ToInt32(profile.TimestampHighOffset[0])]
            };
            timestampBytes.AddRange(memory.GetRange(Convert.ToInt32(profile.TimestampRange[0]), Convert.ToInt32(profile.TimestampRange[1])).ToArray());
            var seconds = ByteConverter.BytesToNumber(timestampBytes.ToArray());
            DateTime resultDateTime = ProductTimeStart.AddSeconds(seconds);
            DateTime nowDateTime = DateTime.Now;
            if (resultDateTime < nowDateTime)
            {
                if (WritePointer == 0)
                {
                    // A time before now with WritePointer 0 is treated as a wrapped 24-bit
                    // counter, so 16777216 (2^24) seconds are added back.
                    resultDateTime = resultDateTime.AddSeconds((16777216));
                }
            }

            return resultDateTime;
        }
    }
}
