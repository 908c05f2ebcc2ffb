using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Devices
{
    /// <summary>
    /// Conversions between device memory bytes and values. Multi-byte numbers are big-endian
    /// (high byte first); callers reverse the bytes first where the device keeps them the other
    /// way round.
    /// </summary>
    internal static partial class ByteConverter
    {
        #region Integer readers and writers

        /// <summary>
        /// Reads up to four bytes as a big-endian number, e.g. 0x01, 0x2C gives 300.
        /// </summary>
        internal static uint ToUInt32(byte[] bytes)
        {
            uint value = 0u;
            foreach (byte b in bytes)
            {
                value = (value << 8) | b;
            }
            return value;
        }

        internal static uint ToUInt(byte[] bytes)
        {
            return ToUInt32(bytes);
        }

        internal static uint ToValue(byte[] bytes)
        {
            return ToUInt32(bytes);
        }

        internal static uint BytesToValue(byte[] bytes)
        {
            return ToUInt32(bytes);
        }

        internal static uint BytesToUInt(byte[] bytes)
        {
            return ToUInt32(bytes);
        }

        internal static uint BytesToUInt32(byte[] bytes)
        {
            return ToUInt32(bytes);
        }

        internal static uint BytesToNumber(byte[] bytes)
        {
            return ToUInt32(bytes);
        }

        internal static uint GetUIntFromBytes(byte[] bytes)
        {
            return ToUInt32(bytes);
        }

        internal static uint RadixConvertFloatUp(byte[] bytes)
        {
            return ToUInt32(bytes);
        }

        /// <summary>
        /// The low 16 bits of the big-endian number in the bytes.
        /// </summary>
        internal static ushort ToUInt16(byte[] bytes)
        {
            return (ushort)ToUInt32(bytes);
        }

        internal static ushort BytesToWord(byte[] bytes)
        {
            return ToUInt16(bytes);
        }

        /// <summary>
        /// A 16-bit word, big-endian, or low byte first when swapBytes is set.
        /// </summary>
        internal static ushort ToWord(byte[] bytes, bool swapBytes = false)
        {
            return swapBytes ? SwapToWord(bytes) : ToUInt16(bytes);
        }

        /// <summary>
        /// A 16-bit word stored low byte first: 0xC0, 0x12 gives 0x12C0.
        /// </summary>
        internal static ushort SwapToWord(byte[] bytes)
        {
            return ToUInt16(ReverseBytes(bytes));
        }

        internal static ushort ToWord(ushort value, bool swapBytes = false)
        {
            return swapBytes ? SwapEndian(value) : value;
        }

        internal static ushort ToWordSwapped(ushort value, bool swapBytes)
        {
            return ToWord(value, !swapBytes);
        }

        /// <summary>
        /// A 16-bit big-endian word read as two's complement.
        /// </summary>
        internal static short Decode(byte[] bytes)
        {
            return ToSigned(ToUInt16(bytes));
        }

        /// <summary>
        /// Big-endian bytes of the value: two bytes while it fits in 16 bits, else four; with
        /// fullWidth always four. For example 8096 gives 0x1F, 0xA0.
        /// </summary>
        internal static byte[] GetBytes(uint value, bool fullWidth = false)
        {
            if (!fullWidth && value <= ushort.MaxValue)
            {
                return new byte[] { (byte)(value >> 8), (byte)value };
            }
            return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        internal static byte[] ToBytes(uint value, bool fullWidth = false)
        {
            return GetBytes(value, fullWidth);
        }

        internal static byte[] UIntToBytes(uint value, bool fullWidth)
        {
            return GetBytes(value, fullWidth);
        }

        internal static byte[] UInt32ToBytes(uint value, bool fullWidth)
        {
            return GetBytes(value, fullWidth);
        }

        internal static byte[] Encode(uint value, bool fullWidth)
        {
            return GetBytes(value, fullWidth);
        }

        /// <summary>
        /// Radix-256 check of the bytes: their 16-bit sum, high byte first.
        /// </summary>
        internal static byte[] EncodeRadix256(byte[] bytes)
        {
            return ComputeChecksum(bytes);
        }

        /// <summary>
        /// Delays, start and duration limits are stored in one byte, so larger values are capped
        /// at 255.
        /// </summary>
        internal static ushort ConvertDelayParameters(uint value)
        {
            return (ushort)Math.Min(value, byte.MaxValue);
        }

        #endregion

        #region Signed and unsigned views

        /// <summary>
        /// The word read as two's complement: 0xFFF6 gives -10.
        /// </summary>
        internal static short ToSigned(ushort value)
        {
            return unchecked((short)value);
        }

        /// <summary>
        /// The byte read as two's complement: 0xFE gives -2.
        /// </summary>
        internal static short ToSigned(byte value)
        {
            return unchecked((sbyte)value);
        }

        internal static short ToSignedValue(ushort value)
        {
            return ToSigned(value);
        }

        internal static short ToSignedValue(byte value)
        {
            return ToSigned(value);
        }

        internal static short ToInt16(ushort value)
        {
            return ToSigned(value);
        }

        internal static short WordToSigned(ushort value)
        {
            return ToSigned(value);
        }

        internal static int ToInt32(uint value)
        {
            return unchecked((int)value);
        }

        /// <summary>
        /// The two's complement word of the value: -400 gives 0xFE70.
        /// </summary>
        internal static ushort ToUInt16(short value)
        {
            return unchecked((ushort)value);
        }

        internal static ushort ToUnsigned(short value)
        {
            return ToUInt16(value);
        }

        internal static ushort ToUnsignedInt16(short value)
        {
            return ToUInt16(value);
        }

        internal static ushort FromInt16(short value)
        {
            return ToUInt16(value);
        }

        internal static short SignedToUInt16(ushort value, bool swapBytes)
        {
            return swapBytes ? SwapToInt16(value) : ToSigned(value);
        }

        /// <summary>
        /// The low byte of a signed value, as one two's complement byte: -8 gives 0xF8 (248).
        /// </summary>
        internal static int SignedToUnsignedByte(int value)
        {
            return value & 0xFF;
        }

        internal static int EncodeTimeZone(int value)
        {
            return SignedToUnsignedByte(value);
        }

        internal static byte ToSignedByte(int value)
        {
            return (byte)SignedToUnsignedByte(value);
        }

        internal static byte ToByte(int value)
        {
            return ToSignedByte(value);
        }

        internal static ushort ByteSwap(short value)
        {
            return SwapEndian(value);
        }

        internal static ushort SwapToUInt16(short value)
        {
            return SwapEndian(value);
        }

        internal static short SwapToInt16(ushort value)
        {
            return ToSigned(SwapEndian(value));
        }

        #endregion

        #region Byte order and bits

        /// <summary>
        /// The word with its two bytes exchanged: 0x12C0 gives 0xC012.
        /// </summary>
        internal static ushort SwapEndian(ushort value)
        {
            return (ushort)((value << 8) | (value >> 8));
        }

        internal static ushort SwapEndian(short value)
        {
            return SwapEndian(ToUInt16(value));
        }

        internal static byte[] SwapEndian(byte[] bytes)
        {
            return ReverseBytes(bytes);
        }

        /// <summary>
        /// A copy of the bytes in reverse order.
        /// </summary>
        internal static byte[] ReverseBytes(byte[] bytes)
        {
            byte[] result = (byte[])bytes.Clone();
            Array.Reverse(result);
            return result;
        }

        internal static byte[] ReverseArray(byte[] bytes)
        {
            return ReverseBytes(bytes);
        }

        internal static byte[] SwapBytes(byte[] bytes)
        {
            return ReverseBytes(bytes);
        }

        internal static byte[] SwapByteOrder(byte[] bytes)
        {
            return ReverseBytes(bytes);
        }

        internal static byte[] ReorderBytes(byte[] bytes)
        {
            return ReverseBytes(bytes);
        }

        internal static byte[] ToDeviceOrder(byte[] bytes)
        {
            return ReverseBytes(bytes);
        }

        /// <summary>
        /// A copy of the bytes.
        /// </summary>
        internal static byte[] ToByteArray(byte[] bytes)
        {
            return (byte[])bytes.Clone();
        }

        /// <summary>
        /// The bits of the byte in mirrored order: 0x01 gives 0x80.
        /// </summary>
        internal static byte ReverseBits(byte value)
        {
            int result = 0;
            for (int i = 0; i < 8; i++)
            {
                result = (result << 1) | ((value >> i) & 1);
            }
            return (byte)result;
        }

        /// <summary>
        /// Reply payload bytes arrive bit-mirrored.
        /// </summary>
        internal static byte DecodeByte(byte value)
        {
            return ReverseBits(value);
        }

        /// <summary>
        /// The high and low nibble of the byte: 0x23 gives 2, 3.
        /// </summary>
        internal static byte[] SplitNibbles(byte value)
        {
            return new byte[] { (byte)(value >> 4), (byte)(value & 0x0F) };
        }

        internal static byte[] ToNibbles(byte value)
        {
            return SplitNibbles(value);
        }

        internal static byte[] ToByteArray(byte value)
        {
            return SplitNibbles(value);
        }

        internal static byte[] getMeasurementSize(byte value)
        {
            return SplitNibbles(value);
        }

        /// <summary>
        /// The low and high nibble of the byte: 0x23 gives 3, 2.
        /// </summary>
        internal static byte[] ReverseByte(byte value)
        {
            return ReverseBytes(SplitNibbles(value));
        }

        internal static byte[] FlipArray(byte value)
        {
            return ReverseByte(value);
        }

        /// <summary>
        /// The eight bits of the byte, bit 0 first.
        /// </summary>
        internal static byte[] ToBits(byte value)
        {
            byte[] bits = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                bits[i] = (byte)((value >> i) & 1);
            }
            return bits;
        }

        internal static bool IsBitSet(byte value, int bit)
        {
            return ((value >> bit) & 1) != 0;
        }

        internal static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }

        /// <summary>
        /// Values whose low 16 bits are 0xFFFF read back as the empty marker of erased memory.
        /// </summary>
        internal static bool IsReservedValue(long value)
        {
            return (value & 0xFFFF) == 0xFFFF;
        }

        #endregion

        #region Byte arrays

        /// <summary>
        /// Overwrites the bytes of list from index on with values and returns the list.
        /// </summary>
        internal static List<byte> ReplaceRange(ref List<byte> list, uint index, byte[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                list[(int)index + i] = values[i];
            }
            return list;
        }

        /// <summary>
        /// The fields between separator bytes; an empty field after the last separator is dropped.
        /// </summary>
        internal static List<byte[]> SplitFields(byte[] data, int separator)
        {
            List<byte[]> fields = new List<byte[]>();
            int start = 0;
            for (int i = 0; i <= data.Length; i++)
            {
                if (i == data.Length || data[i] == separator)
                {
                    if (i < data.Length || i > start)
                    {
                        fields.Add(data.Skip(start).Take(i - start).ToArray());
                    }
                    start = i + 1;
                }
            }
            return fields;
        }

        /// <summary>
        /// Index of the first occurrence of pattern in data, or -1.
        /// </summary>
        internal static int IndexOfPattern(byte[] pattern, byte[] data)
        {
            for (int i = 0; i + pattern.Length <= data.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The bytes before the first 0, or null when there are none.
        /// </summary>
        internal static byte[] TakeUntilNull(byte[] bytes)
        {
            byte[] result = bytes.TakeWhile(b => b != 0).ToArray();
            return result.Length > 0 ? result : null;
        }

        /// <summary>
        /// The bytes before the terminating 0; empty when the field starts with it.
        /// </summary>
        internal static byte[] TrimTerminator(byte[] bytes)
        {
            return TakeUntilNull(bytes) ?? new byte[0];
        }

        internal static byte[] TrimStringBytes(byte[] bytes)
        {
            return TrimTerminator(bytes);
        }

        /// <summary>
        /// The bytes without their trailing 0 padding.
        /// </summary>
        internal static byte[] TrimNulls(byte[] bytes)
        {
            int length = bytes.Length;
            while (length > 0 && bytes[length - 1] == 0)
            {
                length--;
            }
            return bytes.Take(length).ToArray();
        }

        /// <summary>
        /// The leading ASCII characters (1 to 127), or null when the field starts with none, as
        /// erased (0xFF) or empty memory does.
        /// </summary>
        internal static byte[] ExtractAsciiBytes(byte[] bytes)
        {
            byte[] result = bytes.TakeWhile(b => b > 0 && b < 0x80).ToArray();
            return result.Length > 0 ? result : null;
        }

        internal static byte[] DecodeSerial(byte[] bytes)
        {
            return ExtractAsciiBytes(bytes);
        }

        #endregion

        #region Text

        /// <summary>
        /// Two upper-case hex digits per byte, separated by spaces when spaced is set.
        /// </summary>
        internal static string ToHexString(IEnumerable<byte> bytes, bool spaced)
        {
            return string.Join(spaced ? " " : string.Empty, bytes.Select(b => b.ToString("X2", CultureInfo.InvariantCulture)));
        }

        internal static string ByteToHexStr(byte[] bytes, bool spaced)
        {
            return ToHexString(bytes, spaced);
        }

        internal static string BytesToString(byte[] bytes, bool spaced)
        {
            return ToHexString(bytes, spaced);
        }

        internal static string ToAsciiString(byte[] bytes, bool spaced)
        {
            return ToHexString(bytes, spaced);
        }

        internal static string ConvertSerial(byte[] bytes, bool spaced)
        {
            return ToHexString(bytes, spaced);
        }

        /// <summary>
        /// A serial number stored as ASCII text.
        /// </summary>
        internal static string FormatSerial(byte[] bytes)
        {
            return Encoding.ASCII.GetString(bytes);
        }

        /// <summary>
        /// Channel text up to its first 0, without surrounding blanks.
        /// </summary>
        internal static string GetV6ChannelInfo(string text)
        {
            int end = text.IndexOf('\0');
            return (end < 0 ? text : text.Substring(0, end)).Trim();
        }

        internal static string ParseChannelInfo(byte[] bytes)
        {
            return GetV6ChannelInfo(Encoding.ASCII.GetString(bytes));
        }

        internal static string DecodeString(byte[] bytes)
        {
            return ParseChannelInfo(bytes);
        }

        internal static string DecodeText(byte[] bytes)
        {
            return ParseChannelInfo(bytes);
        }

        /// <summary>
        /// Windows character-set bytes and their code pages. Byte 0 (ANSI) is code page 1252.
        /// </summary>
        static readonly int[,] CharSetCodePages =
        {
            { 0, 1252 }, { 128, 932 }, { 129, 949 }, { 134, 936 }, { 136, 950 }, { 161, 1253 },
            { 162, 1254 }, { 163, 1258 }, { 177, 1255 }, { 178, 1256 }, { 186, 1257 }, { 204, 1251 },
            { 222, 874 }, { 238, 1250 }
        };

        /// <summary>
        /// The code page of a stored character-set byte, or 0 (none) for an unknown byte.
        /// </summary>
        internal static int GetCodePage(ushort charSet)
        {
            for (int i = 0; i < CharSetCodePages.GetLength(0); i++)
            {
                if (CharSetCodePages[i, 0] == charSet)
                {
                    return CharSetCodePages[i, 1];
                }
            }
            return 0;
        }

        internal static uint CodePageFromCharSet(ushort charSet)
        {
            return (uint)GetCodePage(charSet);
        }

        /// <summary>
        /// The character-set byte stored for a code page; 0 (ANSI) when it has none.
        /// </summary>
        internal static byte CodePageToByte(int codePage)
        {
            for (int i = 0; i < CharSetCodePages.GetLength(0); i++)
            {
                if (CharSetCodePages[i, 1] == codePage)
                {
                    return (byte)CharSetCodePages[i, 0];
                }
            }
            return 0;
        }

        internal static string NewLine()
        {
            return Environment.NewLine;
        }

        internal static string GetNewLine()
        {
            return NewLine();
        }

        /// <summary>
        /// A dashed line that sets a log entry apart.
        /// </summary>
        internal static string LogSeparator()
        {
            return new string('-', 40) + NewLine();
        }

        /// <summary>
        /// The local time of day to the millisecond, as log lines start with.
        /// </summary>
        internal static string GetTime()
        {
            return DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture);
        }

        internal static string GetTimestamp()
        {
            return GetTime();
        }

        internal static string GetLogPrefix()
        {
            return GetTime() + " ";
        }

        /// <summary>
        /// Firmware and major revision of a "firmware.major.minor" version as a number: "1.4.2"
        /// gives 1.4. A version that does not start with a number gives 0.
        /// </summary>
        internal static double GetVersionNumber(string version)
        {
            string[] parts = version.Split('.');
            string text = parts.Length > 1 ? parts[0] + "." + parts[1] : parts[0];
            double number;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0;
        }

        #endregion

        #region Dates

        /// <summary>
        /// A packed 5-byte date: month in the high nibble of byte 0, the day's upper bits in its
        /// low nibble and its lowest bit in bit 7 of byte 1, years since 2000 in the rest of byte
        /// 1, then hour, minute and second. Bytes that hold no valid date (erased memory) give
        /// DateTime.MinValue.
        /// </summary>
        internal static DateTime ToDateTime(List<byte> bytes)
        {
            if (bytes.Count < 5)
            {
                return DateTime.MinValue;
            }
            int month = bytes[0] >> 4;
            int day = ((bytes[0] & 0x0F) << 1) + (bytes[1] >> 7);
            int year = 2000 + (bytes[1] & 0x7F);
            if (month < 1 || month > 12 || day < 1 || day > DateTime.DaysInMonth(year, month)
                || bytes[2] > 23 || bytes[3] > 59 || bytes[4] > 59)
            {
                return DateTime.MinValue;
            }
            return new DateTime(year, month, day, bytes[2], bytes[3], bytes[4]);
        }

        #endregion
    }
}
