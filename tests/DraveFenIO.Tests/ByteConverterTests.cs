using System;
using System.Collections.Generic;
using Devices;
using Xunit;

namespace DraveFenIO.Tests
{
    public class ByteConverterTests
    {
        [Fact]
        public void ReadersAndWritersAgreeOnBigEndianOrder()
        {
            // High byte first: 0x01, 0x2C gives 300; a buffer size of 8096 is written as 0x1F, 0xA0.
            Assert.Equal(300u, ByteConverter.ToUInt32(new byte[] { 0x01, 0x2C }));
            Assert.Equal(new byte[] { 0x1F, 0xA0 }, ByteConverter.GetBytes(8096u, false));
            // Values beyond 16 bits, or fullWidth, take four bytes; index 1 of a small value is its
            // low byte, as the single-byte flag and delay writes expect.
            Assert.Equal(new byte[] { 0x00, 0x00, 0x00, 0x07 }, ByteConverter.GetBytes(7u, true));
            Assert.Equal(0x07, ByteConverter.GetBytes(7u, false)[1]);
            byte[] seconds = ByteConverter.ToBytes(0x2A3B4C5Du, false);
            Assert.Equal(0x2A3B4C5Du, ByteConverter.ToUInt32(seconds));
            // Slicing from index 1 keeps the low 24 bits of a start time.
            Assert.Equal(0x3B4C5Du, ByteConverter.ToUInt32(ArrayExtensions.Slice(seconds, 1, 4)));
            // Little-endian device fields are reversed before reading (firmware 4 status block).
            Assert.Equal(0x12345678u, ByteConverter.ToUInt32(ByteConverter.ReverseBytes(new byte[] { 0x78, 0x56, 0x34, 0x12 })));
            // Swapped threshold words: stored 0xC0, 0x12 reads as 0x12C0 (4800, 60.0 in 1/80 steps).
            Assert.Equal((ushort)0x12C0, ByteConverter.SwapToWord(new byte[] { 0xC0, 0x12 }));
            Assert.Equal((ushort)0xC012, ByteConverter.SwapEndian((ushort)0x12C0));
            // Wi-Fi settings: 16-bit fields are written swapped and read back through a swap, the
            // 32-bit addresses are written and read as they stand.
            byte[] stored = ByteConverter.SwapEndian(ByteConverter.Encode(1500u, false));
            Assert.Equal(new byte[] { 0xDC, 0x05 }, stored);
            Assert.Equal(1500, ByteConverter.Decode(ByteConverter.SwapEndian(stored)));
            Assert.Equal(0xC0A80001u, ByteConverter.ToUInt32(ByteConverter.Encode(0xC0A80001u, true)));
        }

        [Fact]
        public void ConvertsBetweenSignedAndUnsignedForms()
        {
            Assert.Equal(-10, ByteConverter.ToSigned((ushort)0xFFF6));
            Assert.Equal(-2, ByteConverter.ToSigned((byte)0xFE));
            Assert.Equal((ushort)0xFE70, ByteConverter.ToUnsigned(-400));
            Assert.Equal(-1600, ByteConverter.Decode(new byte[] { 0xF9, 0xC0 }));
            Assert.Equal(-200, ByteConverter.SwapToInt16(ByteConverter.SwapToUInt16(-200)));
            // Time zones in 15-minute steps are one two's complement byte: -8 is 0xF8.
            Assert.Equal((byte)0xF8, ByteConverter.ToSignedByte(-120 / 15));
            Assert.Equal(0xFC, ByteConverter.EncodeTimeZone(-4));
            Assert.Equal(-1, ByteConverter.ToInt32(0xFFFFFFFFu));
            // One-byte delays and limits are capped at 255.
            Assert.Equal((ushort)255, ByteConverter.ConvertDelayParameters(300u));
            Assert.Equal((ushort)45, ByteConverter.ConvertDelayParameters(45u));
        }

        [Fact]
        public void SlicesAndTrimsStoredFields()
        {
            byte[] field = { 0x41, 0x42, 0x00, 0x43, 0x00, 0x00 };
            Assert.Equal(new byte[] { 0x41, 0x42 }, ByteConverter.TakeUntilNull(field));
            Assert.Null(ByteConverter.TakeUntilNull(new byte[] { 0x00, 0x41 }));
            Assert.Empty(ByteConverter.TrimTerminator(new byte[] { 0x00, 0x41 }));
            Assert.Equal(new byte[] { 0x41, 0x42, 0x00, 0x43 }, ByteConverter.TrimNulls(field));
            // Erased memory (0xFF) holds no ASCII text.
            Assert.Null(ByteConverter.ExtractAsciiBytes(new byte[] { 0xFF, 0xFF }));
            Assert.Equal(new byte[] { 0x41, 0x42 }, ByteConverter.ExtractAsciiBytes(new byte[] { 0x41, 0x42, 0xFF }));
            // A UTF-16 name ends at the first 0x00, 0x00 pair.
            Assert.Equal(3, ByteConverter.IndexOfPattern(new byte[] { 0, 0 }, new byte[] { 0x41, 0x00, 0x42, 0x00, 0x00, 0x01 }));
            Assert.Equal(-1, ByteConverter.IndexOfPattern(new byte[] { 0, 0 }, new byte[] { 0x41, 0x00 }));
            List<byte[]> fields = ByteConverter.SplitFields(new byte[] { 0x41, 0x00, 0x31, 0x00 }, 0);
            Assert.Equal(2, fields.Count);
            Assert.Equal(new byte[] { 0x31 }, fields[1]);
            List<byte> buffer = new List<byte> { 1, 2, 3, 4, 5 };
            ByteConverter.ReplaceRange(ref buffer, 1u, new byte[] { 9, 8 });
            Assert.Equal(new List<byte> { 1, 9, 8, 4, 5 }, buffer);
        }

        [Fact]
        public void FormatsHexSerialsNibblesAndPackedDates()
        {
            Assert.Equal("0A FF", ByteConverter.ToHexString(new byte[] { 0x0A, 0xFF }, true));
            // A 5-byte serial gives at least the 8 characters the caller cuts before its suffix.
            Assert.Equal("1234ABCD07", ByteConverter.ConvertSerial(new byte[] { 0x12, 0x34, 0xAB, 0xCD, 0x07 }, false));
            Assert.Equal(new byte[] { 2, 3 }, ByteConverter.SplitNibbles(0x23));
            Assert.Equal(new byte[] { 3, 2 }, ByteConverter.ReverseByte(0x23));
            Assert.Equal(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0 }, ByteConverter.ToBits(0x01));
            Assert.Equal((byte)0x80, ByteConverter.ReverseBits(0x01));
            Assert.Equal("Room 5", ByteConverter.ParseChannelInfo(new byte[] { 0x52, 0x6F, 0x6F, 0x6D, 0x20, 0x35, 0x00, 0x00 }));
            Assert.Equal(1.4, ByteConverter.GetVersionNumber("1.4.2"));
            Assert.Equal(1251, ByteConverter.GetCodePage(ByteConverter.CodePageToByte(1251)));
            Assert.Equal(1252, ByteConverter.GetCodePage(0));
            // 15 March 2024 13:45:30: month 3 and day 15 >> 1 in byte 0, day bit 0 and year 24 in
            // byte 1.
            Assert.Equal(new DateTime(2024, 3, 15, 13, 45, 30),
                ByteConverter.ToDateTime(new List<byte> { 0x37, 0x98, 13, 45, 30 }));
            Assert.Equal(DateTime.MinValue, ByteConverter.ToDateTime(new List<byte> { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }));
        }
    }
}
