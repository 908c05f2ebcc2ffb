using System;
using System.Collections.Generic;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    /// <summary>
    /// Builds the command frames for the interface cradle. Every frame is 'Z', the command code,
    /// the payload length (2 bytes, high first), the payload and a 16-bit sum (high first) of the
    /// bytes from the command code to the end of the payload. The cradle answers with 'Z' and the
    /// command code plus one, the reply code the callers pass to ExchangeFrame (0xEA is answered
    /// by 0xEB, 'j' by 'k').
    /// </summary>
    internal static class CommandBuilder
    {
        internal const byte ReadStatus = 0x6A;

        internal const byte SetLed = 0x6C;

        internal const byte SetSpeed = 0x76;

        internal const byte SetModeTimeout = 0xAA;

        internal const byte ReadRecords = 0xAC;

        internal const byte ReadShortAddress = 0xBA;

        internal const byte WriteSignal = 0xC8;

        internal const byte WriteShortAddress = 0xCA;

        internal const byte ReadBlock = 0xD0;

        internal const byte ResetDevice = 0xDA;

        internal const byte WriteDataBlock = 0xE0;

        internal const byte WriteMemory = 0xEA;

        internal const byte WriteBlock = 0xEC;

        internal const byte ReadSecondary = 0xFA;

        internal const byte ReadPaired = 0xFC;

        /// <summary>
        /// Register flag of BuildSendDataBlock3Wrapped: the data travels with its own length and
        /// sum.
        /// </summary>
        internal const byte WrappedFlag = 0x80;

        /// <summary>
        /// The cradle's status request (ReadData); value 0 only reads, a nonzero value is passed on
        /// as the alarm byte.
        /// </summary>
        internal static DeviceConnection BuildReadStatus(byte value)
        {
            return Frame(ReadStatus, value);
        }

        /// <summary>
        /// The handshake of Connect and Verify: sets the cradle's LED and returns its interface
        /// info.
        /// </summary>
        internal static DeviceConnection BuildSetLedMode(LED_MODE mode)
        {
            return Frame(SetLed, Convert.ToByte(mode));
        }

        /// <summary>
        /// Switches the logger link to baudCode; after resetDelay half seconds (0 = never) the
        /// cradle falls back to the previous rate.
        /// </summary>
        internal static DeviceConnection BuildSetSpeed(byte baudCode, int resetDelay)
        {
            return Frame(SetSpeed, baudCode, Convert.ToByte(resetDelay));
        }

        /// <summary>
        /// Keeps the fast mode for timeout seconds ahead of a record read.
        /// </summary>
        internal static DeviceConnection BuildSetMode(byte timeout)
        {
            return Frame(SetModeTimeout, timeout);
        }

        /// <summary>
        /// Reads length records from address; the reply echoes both ahead of the data, which so
        /// starts at byte 9.
        /// </summary>
        internal static DeviceConnection BuildReadRecords(byte[] address, byte[] length)
        {
            return Frame(ReadRecords, Join(address, length));
        }

        internal static DeviceConnection BuildResetDevice()
        {
            return Frame(ResetDevice);
        }

        /// <summary>
        /// Short read of length bytes at a one-byte address.
        /// </summary>
        internal static DeviceConnection BuildReadShortAddress(byte address, byte length)
        {
            return Frame(ReadShortAddress, address, length);
        }

        internal static DeviceConnection BuildReadPaired(byte[] address, byte length)
        {
            return Frame(ReadPaired, Join(address, new byte[] { length }));
        }

        internal static DeviceConnection BuildReadSecondary(byte[] address, byte length)
        {
            return Frame(ReadSecondary, Join(address, new byte[] { length }));
        }

        /// <summary>
        /// Long read: the packet type, the address (4 bytes, high first) and the length (2 bytes,
        /// high first); the reply echoes type and address, so the data starts at byte 8.
        /// </summary>
        internal static DeviceConnection BuildReadBlock(uint address, ushort length, PacketType type)
        {
            return Frame(ReadBlock, Convert.ToByte(type), (byte)(address >> 24), (byte)(address >> 16), (byte)(address >> 8), (byte)address, (byte)(length >> 8), (byte)length);
        }

        /// <summary>
        /// Sets (enable) or clears the code bits of the register at address.
        /// </summary>
        internal static DeviceConnection BuildSetSignal(byte address, byte code, bool enable)
        {
            return Frame(WriteSignal, address, code, Convert.ToByte(enable));
        }

        internal static DeviceConnection BuildSendFrameCa(byte address, byte[] data)
        {
            return Frame(WriteShortAddress, Join(new byte[] { address }, data));
        }

        internal static DeviceConnection BuildSendFrameEa(byte[] address, byte[] data)
        {
            return Frame(WriteMemory, Join(address, data));
        }

        internal static DeviceConnection BuildSendFrameEc(byte[] address, byte[] data)
        {
            return Frame(WriteBlock, Join(address, data));
        }

        internal static DeviceConnection BuildSendDataBlock1(byte[] address, byte[] data)
        {
            return BuildSendDataBlock(1, address, data);
        }

        internal static DeviceConnection BuildSendDataBlock2(byte[] address, byte[] data)
        {
            return BuildSendDataBlock(2, address, data);
        }

        internal static DeviceConnection BuildSendDataBlock3(byte[] address, byte[] data)
        {
            return BuildSendDataBlock(3, address, data);
        }

        internal static DeviceConnection BuildSendDataBlock4(byte[] address, byte[] data)
        {
            return BuildSendDataBlock(4, address, data);
        }

        internal static DeviceConnection BuildSendDataBlock5(byte[] address, byte[] data)
        {
            return BuildSendDataBlock(5, address, data);
        }

        internal static DeviceConnection BuildSendDataBlock8(byte[] address, byte[] data)
        {
            return BuildSendDataBlock(8, address, data);
        }

        internal static DeviceConnection BuildSendDataBlock10(byte[] address, byte[] data)
        {
            return BuildSendDataBlock(10, address, data);
        }

        /// <summary>
        /// Block 3 with the data wrapped in its length (2 bytes) and its own 16-bit sum, both high
        /// first, so the logger can check the data apart from the frame.
        /// </summary>
        internal static DeviceConnection BuildSendDataBlock3Wrapped(byte[] address, byte[] data)
        {
            List<byte> wrapped = new List<byte>(data.Length + 4);
            wrapped.Add((byte)(data.Length >> 8));
            wrapped.Add((byte)data.Length);
            wrapped.AddRange(data);
            ushort sum = Sum(data, 0);
            wrapped.Add((byte)(sum >> 8));
            wrapped.Add((byte)sum);
            return BuildSendDataBlock((byte)(3 | WrappedFlag), address, wrapped.ToArray());
        }

        /// <summary>
        /// Writes data into logger register block register at address.
        /// </summary>
        private static DeviceConnection BuildSendDataBlock(byte register, byte[] address, byte[] data)
        {
            return Frame(WriteDataBlock, Join(new byte[] { register }, Join(address, data)));
        }

        /// <summary>
        /// 16-bit sum of bytes from start on, carries dropped.
        /// </summary>
        internal static ushort Sum(IList<byte> bytes, int start)
        {
            int sum = 0;
            for (int i = start; i < bytes.Count; i++)
            {
                sum += bytes[i];
            }
            return (ushort)sum;
        }

        private static byte[] Join(byte[] first, byte[] second)
        {
            byte[] joined = new byte[first.Length + second.Length];
            first.CopyTo(joined, 0);
            second.CopyTo(joined, first.Length);
            return joined;
        }

        private static DeviceConnection Frame(byte command, params byte[] payload)
        {
            List<byte> frame = new List<byte>(payload.Length + 6);
            frame.Add(DeviceConnection.FrameStart);
            frame.Add(command);
            frame.Add((byte)(payload.Length >> 8));
            frame.Add((byte)payload.Length);
            frame.AddRange(payload);
            ushort sum = Sum(frame, 1);
            frame.Add((byte)(sum >> 8));
            frame.Add((byte)sum);
            return new DeviceConnection(frame);
        }
    }
}
