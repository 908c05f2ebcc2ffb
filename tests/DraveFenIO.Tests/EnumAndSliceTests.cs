using System;
using Devices;
using DraveFen.SDK.DraveFenIO;
using Xunit;

namespace DraveFenIO.Tests
{
    public class EnumAndSliceTests
    {
        [Fact]
        public void SliceEndIsExclusive()
        {
            byte[] reply = new byte[21];
            for (int i = 0; i < reply.Length; i++)
                reply[i] = (byte)i;

            // The header of a 21-byte status reply: bytes 4 to 20, the last two being the CRC.
            byte[] header = ArrayExtensions.Slice(reply, 4, 21);
            Assert.Equal(17, header.Length);
            Assert.Equal(4, header[0]);
            Assert.Equal(20, header[16]);
        }

        [Fact]
        public void EveryNoErrorNameIsTheSuccessValue()
        {
            // Callers test LastCommError against 0 as well as against these names.
            Assert.Equal(0, (int)AlarmCode.Alarm0);
            Assert.Equal(AlarmCode.Alarm0, AlarmCode.NONE);
            Assert.Equal(AlarmCode.Alarm0, AlarmCode.None);
            Assert.Equal(AlarmCode.Alarm0, CommError.DRAVEFEN_COMM_SUCCESS);
            Assert.Equal(AlarmCode.Alarm0, COMMS_ERROR_CODES.OK);

            Assert.Equal(ERROR_CODES.SUCCESS, ERROR_CODES.NONE);
            Assert.Equal(ERROR_CODES.SUCCESS, ERROR_CODES.NO_ERROR);
            Assert.Equal(ERROR_CODES.SUCCESS, ERROR_CODES.USB_OK);

            // A type not read yet triggers a second read under any of its names.
            Assert.Equal(DEVICE_TYPE.UNDEFINED, DEVICE_TYPE.UNKNOWN);
            Assert.Equal(DEVICE_TYPE.UNDEFINED, DEVICE_TYPE.NO_DEVICE);
        }

        [Fact]
        public void DeviceByteFlagsAreDistinctBitsOfOneByte()
        {
            // These flags are cast from a device byte and written back as one byte.
            foreach (Type type in new[] { typeof(StatusFlags), typeof(DeviceFlags2), typeof(ControlFlags), typeof(AccessFlags), typeof(FrameFlags), typeof(LineState) })
            {
                int seen = 0;
                foreach (object value in Enum.GetValues(type))
                {
                    int bit = Convert.ToInt32(value);
                    if (bit == 0)
                        continue;
                    Assert.True(bit <= 0x80 && (bit & (bit - 1)) == 0, type.Name + "." + value);
                    Assert.True((seen & bit) == 0, type.Name + "." + value);
                    seen |= bit;
                }
            }
            Assert.Equal(0x80, (int)StatusFlags.Reserved);
        }
    }
}
