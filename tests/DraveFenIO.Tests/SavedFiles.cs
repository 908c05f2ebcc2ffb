using System;
using System.Collections.Generic;
using System.Text;
using Devices;
using DraveFen.SDK.DraveFenIO;

namespace DraveFenIO.Tests
{
    /// <summary>
    /// Saved logger files in the container format DeviceFileFormat reads and writes, put together
    /// from DeviceFileFormat's own pieces. BuildFileData cannot make them here, as its spare section
    /// parses dates from the absent resource, so the files carry no spare section.
    /// </summary>
    internal static class SavedFiles
    {
        internal const string CradleSerial = "FT5XK2QZ01";

        /// <summary>
        /// The header as BuildFileData lays it down (empty tag, prefix, zero padding to 27 bytes,
        /// file version, raw data length, no user data, signatures or spare section, then CRC-16
        /// and CRC-32 from the end of the tag), followed by the raw data.
        /// </summary>
        internal static List<byte> Container(uint fileVersion, List<byte> raw)
        {
            DeviceFileFormat format = new DeviceFileFormat();
            List<byte> file = new List<byte>(Encoding.ASCII.GetBytes(format.DeviceTagSecondary));
            file.AddRange(format.FileHeaderPrefix);
            int count = file.Count;
            while (file.Count < DeviceFileFormat.FileHeaderSize)
            {
                file.Add(0);
            }
            file.AddRange(format.PadBytes(fileVersion, 4));
            file.AddRange(format.PadBytes((uint)raw.Count, 4));
            file.AddRange(format.PadBytes(0u, 24));
            file.AddRange(ByteConverter.ComputeCrc16(file.GetRange(count, file.Count - count).ToArray()));
            file.AddRange(ByteConverter.ComputeCrc32(file.GetRange(count, file.Count - count).ToArray()));
            file.AddRange(raw);
            return file;
        }

        /// <summary>
        /// A file version 3 image as DeviceFileFormat lays it down for a firmware 1 logger read
        /// through a USB cradle: the interface block (port code 4, chip, firmware, revision, the
        /// cradle's serial, 32 interface bytes) and the memory section (model and chip type, status
        /// block 107 with firmware 1 revision 0.0, memory, data, PC and download dates, time zone),
        /// ending in its reversed CRC-32.
        /// </summary>
        /// <param name="readerless">Product code 0xFF and boot version 5 in the identity bytes of
        /// the data, a pair no firmware 1 reader fits.</param>
        internal static List<byte> Firmware1Usb(bool readerless = false)
        {
            DeviceFileFormat format = new DeviceFileFormat();
            DateTime downloaded = new DateTime(2026, 11, 2, 9, 15, 0);
            byte[] status = new byte[17];
            status[0] = 107;
            status[1] = 1;
            byte[] data = new byte[256];
            if (readerless)
            {
                bool supported = false;
                uint identity = new FirmwareProfile(1, 0, ref supported).fp_ExtendedProductID[0];
                data[identity] = 0xFF;
                data[identity + 2] = 5;
            }
            List<byte> raw = new List<byte>();
            raw.AddRange(format.PadBytes(4u, 2));
            raw.AddRange(format.PadBytes((uint)ParityMode.ParityOdd, 2));
            raw.AddRange(format.PadBytes(1u, 2));
            raw.AddRange(format.PadBytes(0u, 2));
            raw.AddRange(format.PadBytes((uint)CradleSerial.Length, 2));
            raw.AddRange(format.EncodeAsciiPadded(CradleSerial, CradleSerial.Length * 2));
            raw.AddRange(format.PadBytes(new byte[0], 32));
            raw.AddRange(format.PadBytes((uint)DEVICE_TYPE.TRIX8, 2));
            raw.AddRange(format.PadBytes(0u, 2));
            raw.AddRange(format.PadBytes(status, 32));
            raw.AddRange(format.PadBytes(0u, 4));
            raw.AddRange(format.PadBytes(16u, 4));
            raw.AddRange(new byte[16]);
            raw.AddRange(format.PadBytes(0u, 4));
            raw.AddRange(format.PadBytes((uint)data.Length, 4));
            raw.AddRange(data);
            raw.AddRange(format.EncodeDateTime(downloaded, 16));
            raw.AddRange(format.EncodeDateTime(downloaded, 12));
            raw.AddRange(format.EncodeTimeZone(60));
            raw.AddRange(format.ReverseBytes(ByteConverter.ComputeCrc32(raw.ToArray())));
            return Container(3u, raw);
        }
    }
}
