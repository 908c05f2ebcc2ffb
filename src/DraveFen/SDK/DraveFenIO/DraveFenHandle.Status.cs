using System;
using System.Collections.Generic;
using Devices;

namespace DraveFen.SDK.DraveFenIO
{
    public partial class DraveFenHandle : BaseObject, IDisposable
    {
        /// <summary>
        /// Sends the unit to sleep with its reader's sleep command (ReadDeviceStatus, the step a
        /// configuration with logging disabled ends on). A unit held from a file is not found.
        /// </summary>
        internal ERROR_CODES Hibernate()
        {
            ErrorCode = CheckAccess(false);
            if (ErrorCode != ERROR_CODES.SUCCESS)
                return ErrorCode;
            if (Device == null)
            {
                ProductInfo productInfo = new ProductInfo();
                ErrorCode = ReadProductInfoLogged(ref productInfo, CurrentScale, false);
                // CALIBRATION still leaves a loaded reader, so the unit can be sent to sleep.
                if (ErrorCode != ERROR_CODES.SUCCESS && ErrorCode != ERROR_CODES.CALIBRATION)
                    return ErrorCode;
            }
            if (Device.FromFile)
            {
                ErrorCode = ERROR_CODES.DEVICE_NOT_FOUND;
                return ErrorCode;
            }
            ErrorCode = Device.ReadDeviceStatus(Channel, FirmwareInfo);
            return ErrorCode;
        }

        internal bool IsOpen()
        {
            return Channel != null && !Channel.Disposed && Channel.IsOpen();
        }

        /// <summary>
        /// hasLogs tells whether the unit's status block shows recorded readings (ReadDataFlags
        /// counts them).
        /// </summary>
        internal ERROR_CODES ReadStatus(ref bool hasLogs)
        {
            uint recordCount = 0;
            DATA_FLAGS flags = 0;
            byte firmware = 0;
            bool isLogging = false;
            ErrorCode = ReadDataFlags(ref recordCount, ref flags, ref firmware, ref isLogging);
            hasLogs = recordCount > 0;
            return ErrorCode;
        }

        /// <summary>
        /// Reads back the interface block DeviceFileFormat writes at the start of the raw data
        /// into a file-only channel and PortDetails: the port type code (1 serial, 4 USB, 8 HID),
        /// the chip ID (file versions above 2), the interface firmware and revision, then the port
        /// index of a serial port or the serial number of any other port, and the 32 interface
        /// bytes. A firmware 7 interface (file version above 4096) is read up to its firmware;
        /// ParseFileHeader reads the rest. Returns 0, or 1 for an unknown port type or a block cut
        /// short.
        /// </summary>
        internal int ParseDeviceInfo(FileData fileData, DeviceFileFormat format, int fileVersion)
        {
            List<byte> block = fileData.RawData.Data;
            PortInfo port = new PortInfo();
            UsbLoggerDevice channel = new UsbLoggerDevice();
            try
            {
                int pos = 0;
                int portCode = format.ReadLittleEndianInt(block.GetRange(pos, 2));
                pos += 2;
                if (portCode == 1)
                    port.PortType = COMMPORT_TYPE.SERIAL;
                else if (portCode == 4)
                    port.PortType = COMMPORT_TYPE.USB;
                else if (portCode == 8)
                    port.PortType = COMMPORT_TYPE.HID;
                else
                    return 1;
                if (fileVersion > 2)
                {
                    channel.ChipID = (ParityMode)format.ReadLittleEndianInt(block.GetRange(pos, 2));
                    pos += 2;
                }
                channel.FirmwareVersion = (ushort)format.ReadLittleEndianInt(block.GetRange(pos, 2));
                pos += 2;
                if (fileVersion <= 4096)
                {
                    channel.RevisionMajor = (ushort)format.ReadLittleEndianInt(block.GetRange(pos, 2));
                    pos += 2;
                    if (port.PortType == COMMPORT_TYPE.SERIAL)
                    {
                        channel.PortIndex = (ushort)format.ReadLittleEndianInt(block.GetRange(pos, 2));
                        pos += 2;
                    }
                    else
                    {
                        // The serial number is stored as a length and then one ASCII character per
                        // two bytes.
                        int length = format.ReadLittleEndianInt(block.GetRange(pos, 2));
                        pos += 2;
                        channel.SerialNumber = format.DecodeAsciiBytes(block.GetRange(pos, length * 2));
                        pos += length * 2;
                    }
                    channel.responseData.AddRange(block.GetRange(pos, 32));
                }
            }
            catch (ArgumentException)
            {
                return 1;
            }
            Channel = channel;
            PortDetails = port;
            return 0;
        }

        /// <summary>
        /// A change of the PC clock or time zone: the cached local zone is dropped, so the next
        /// configuration stores the new offset, and the lock watchdog (PortScanner.WaitForUnlock)
        /// counts from the new time instead of across the jump.
        /// </summary>
        private void timeChange_EventHandler(object sender, EventArgs e)
        {
            TimeZoneInfo.ClearCachedData();
            LastReadTime = DateTime.Now;
        }
    }
}
