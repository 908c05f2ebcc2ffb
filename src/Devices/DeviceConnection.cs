using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using DraveFen.SDK.DraveFenIO;
using FTD2XX_NET;

namespace Devices
{
    /// <summary>
    /// One command frame for the interface cradle and the reply it got back. CommandBuilder makes
    /// the frame; SendCommand writes it to the FTDI, serial or HID channel and collects the reply
    /// in response, which stays usable after Dispose.
    /// </summary>
    internal class DeviceConnection : IDisposable
    {
        /// <summary>
        /// Longest wait in ms for the next reply byte when TimeOutDelay is not raised.
        /// </summary>
        internal const uint DefaultTimeOut = 1000;

        /// <summary>
        /// The wait used while EEPROM blocks are written (SerialDeviceBase.SetTimeouts(true)); it
        /// matches the 5000 ms read timeout FtdiInterface.Open gives the chip.
        /// </summary>
        internal const uint ExtendedTimeOut = 5000;

        /// <summary>
        /// Data bytes in one HID report; the report ID byte (0) comes in front of them.
        /// </summary>
        internal const int HidReportSize = 64;

        /// <summary>
        /// First byte of every frame in both directions ('Z').
        /// </summary>
        internal const byte FrameStart = 0x5A;

        internal List<byte> command;

        internal List<byte> response;

        private uint timeOutDelay;

        internal DeviceConnection(List<byte> frame)
        {
            command = frame;
            response = new List<byte>();
            timeOutDelay = DefaultTimeOut;
        }

        /// <summary>
        /// The longest gap in ms, before the first reply byte and between bytes, after which the
        /// reply counts as complete.
        /// </summary>
        internal uint TimeOutDelay
        {
            get
            {
                return timeOutDelay;
            }
            set
            {
                timeOutDelay = value;
            }
        }

        /// <summary>
        /// Writes message.command to the channel named by type (USB: ftdi, HID/LTIHID: the device
        /// path, anything else: port) and reads the reply into message.response until
        /// responseLength bytes are in (0 = until the line goes quiet). A silent line (Alarm6) or a
        /// reply that does not start with 'Z' (Alarm7) is sent again, in at most retries attempts in
        /// all (at least one, so retries = 1 means no second try); a reply whose code is not
        /// replyCode (when nonzero) is the device's error reply (Alarm17, error code at byte 3). A
        /// closed channel gives Alarm5, a failed FTDI call Alarm10.
        /// </summary>
        internal AlarmCode SendCommand(DeviceConnection message, ushort retries, INTERFACE_TYPE type, uint responseLength = 0, FTDI ftdi = null, SerialPort port = null, string devicePath = "", byte replyCode = 0)
        {
            AlarmCode result = AlarmCode.Alarm6;
            int attempts = Math.Max(1, (int)retries);
            for (int i = 0; i < attempts && (result == AlarmCode.Alarm6 || result == AlarmCode.Alarm7); i++)
            {
                message.response.Clear();
                if (type == INTERFACE_TYPE.USB)
                {
                    result = ExchangeFtdi(message, responseLength, ftdi);
                }
                else if (type == INTERFACE_TYPE.HID || type == INTERFACE_TYPE.LTIHID)
                {
                    result = ExchangeHid(message, responseLength, devicePath);
                }
                else
                {
                    result = ExchangeSerial(message, responseLength, port);
                }
                if (result == AlarmCode.Alarm0)
                {
                    result = CheckReply(message.response, replyCode);
                }
            }
            return result;
        }

        internal static AlarmCode CheckReply(List<byte> reply, byte replyCode)
        {
            if (reply.Count == 0)
            {
                return AlarmCode.Alarm6;
            }
            if (reply.Count < 3 || reply[0] != FrameStart)
            {
                return AlarmCode.Alarm7;
            }
            if (replyCode != 0 && reply[1] != replyCode)
            {
                return AlarmCode.Alarm17;
            }
            return AlarmCode.Alarm0;
        }

        private AlarmCode ExchangeFtdi(DeviceConnection message, uint responseLength, FTDI ftdi)
        {
            if (ftdi == null || !ftdi.IsOpen)
            {
                return AlarmCode.Alarm5;
            }
            uint written = 0;
            byte[] frame = message.command.ToArray();
            // Purge(3) drops stale bytes in both directions so the reply read is this frame's.
            if (ftdi.Purge(3) != FTDI.FT_STATUS.FT_OK || ftdi.Write(frame, frame.Length, ref written) != FTDI.FT_STATUS.FT_OK || written != frame.Length)
            {
                return AlarmCode.Alarm10;
            }
            bool ok = CollectReply(message, responseLength, delegate
            {
                uint available = 0;
                if (ftdi.GetRxBytesAvailable(ref available) != FTDI.FT_STATUS.FT_OK)
                {
                    return -1;
                }
                byte[] buffer = new byte[available];
                uint read = 0;
                if (available > 0 && ftdi.Read(buffer, available, ref read) != FTDI.FT_STATUS.FT_OK)
                {
                    return -1;
                }
                message.response.AddRange(new ArraySegment<byte>(buffer, 0, (int)read));
                return (int)read;
            });
            return ok ? AlarmCode.Alarm0 : AlarmCode.Alarm10;
        }

        private AlarmCode ExchangeSerial(DeviceConnection message, uint responseLength, SerialPort port)
        {
            if (port == null || !port.IsOpen)
            {
                return AlarmCode.Alarm5;
            }
            port.DiscardInBuffer();
            port.Write(message.command.ToArray(), 0, message.command.Count);
            CollectReply(message, responseLength, delegate
            {
                int available = port.BytesToRead;
                if (available == 0)
                {
                    return 0;
                }
                byte[] buffer = new byte[available];
                int read = port.Read(buffer, 0, available);
                message.response.AddRange(new ArraySegment<byte>(buffer, 0, read));
                return read;
            });
            return AlarmCode.Alarm0;
        }

        /// <summary>
        /// Opens the HID device path for this one exchange. The frame goes out in 64-byte reports
        /// behind report ID 0; each input report adds its data bytes, and the padding past
        /// responseLength is cut off.
        /// </summary>
        private AlarmCode ExchangeHid(DeviceConnection message, uint responseLength, string devicePath)
        {
            using (SafeFileHandle handle = NativeMethods.CreateFile(devicePath, NativeMethods.GENERIC_READ | NativeMethods.GENERIC_WRITE, 3, IntPtr.Zero, 3, NativeMethods.FILE_FLAG_OVERLAPPED, IntPtr.Zero))
            {
                if (handle.IsInvalid)
                {
                    return AlarmCode.Alarm5;
                }
                // Overlapped and unbuffered: every Write is one report, and closing the handle
                // cancels a read still waiting when the reply is complete.
                using (FileStream stream = new FileStream(handle, FileAccess.ReadWrite, 1, true))
                {
                    for (int offset = 0; offset < message.command.Count; offset += HidReportSize)
                    {
                        byte[] report = new byte[HidReportSize + 1];
                        message.command.CopyTo(offset, report, 1, Math.Min(HidReportSize, message.command.Count - offset));
                        stream.Write(report, 0, report.Length);
                    }
                    byte[] input = new byte[HidReportSize + 1];
                    IAsyncResult pending = null;
                    CollectReply(message, responseLength, delegate
                    {
                        if (pending == null)
                        {
                            pending = stream.BeginRead(input, 0, input.Length, null, null);
                        }
                        if (!pending.IsCompleted)
                        {
                            return 0;
                        }
                        int read = stream.EndRead(pending);
                        pending = null;
                        message.response.AddRange(new ArraySegment<byte>(input, 1, Math.Max(0, read - 1)));
                        return read;
                    });
                    if (responseLength > 0 && message.response.Count > responseLength)
                    {
                        message.response.RemoveRange((int)responseLength, message.response.Count - (int)responseLength);
                    }
                }
            }
            return AlarmCode.Alarm0;
        }

        /// <summary>
        /// Polls read until responseLength bytes are in (when nonzero) or TimeOutDelay ms pass
        /// without a new byte. read appends what it got and returns the count, or -1 on failure,
        /// which ends the poll with false.
        /// </summary>
        private bool CollectReply(DeviceConnection message, uint responseLength, Func<int> read)
        {
            DateTime lastByte = DateTime.Now;
            while ((responseLength == 0 || message.response.Count < responseLength) && (DateTime.Now - lastByte).TotalMilliseconds < message.TimeOutDelay)
            {
                int count = read();
                if (count < 0)
                {
                    return false;
                }
                if (count > 0)
                {
                    lastByte = DateTime.Now;
                }
                else
                {
                    Thread.Sleep(1);
                }
            }
            return true;
        }

        /// <summary>
        /// Drops the frame; the response list is left as it is, since callers read it after
        /// disposing (SerialDeviceBase.ReadMemory, FtdiInterface.Connect).
        /// </summary>
        public void Dispose()
        {
            command = null;
        }
    }
}
