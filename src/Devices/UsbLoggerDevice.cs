using System;
using System.Collections.Generic;
using Microsoft.Win32.SafeHandles;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    /// <summary>
    /// The HID interface cradle (firmware 6 and 7). The constructors touch no hardware: Open checks
    /// that the device path from PortScanner.ScanHIDPorts can be opened, and each exchange opens it
    /// again (DeviceConnection.SendCommand). Made without a PortInfo it only carries the interface
    /// data loaded from a file.
    /// </summary>
    internal class UsbLoggerDevice : SerialDeviceBase
    {
        private string devicePath;

        private uint deviceId;

        private bool allowBootloader;

        internal UsbLoggerDevice()
        {
            ResetState();
            devicePath = "";
        }

        /// <summary>
        /// portInfo.Description is the device path and DeviceID the interface firmware (6 or 7; 0
        /// for any other product code, as the bootloader reports). allowBootloader lets such a
        /// device be opened.
        /// </summary>
        internal UsbLoggerDevice(PortInfo portInfo, bool allowBootloader)
        {
            ResetState();
            devicePath = portInfo.Description;
            deviceId = portInfo.DeviceID;
            PortIndex = Convert.ToUInt16(portInfo.PortIndex);
            this.allowBootloader = allowBootloader;
        }

        /// <summary>
        /// Alarm20 for a bootloader device unless allowed, Alarm2 when the path does not open,
        /// Alarm1 when the HID calls fail (no hid.dll/kernel32.dll here).
        /// </summary>
        internal override void Open(bool force = false)
        {
            LastCommError = AlarmCode.Alarm0;
            if (deviceId == 0 && !allowBootloader)
            {
                LastCommError = AlarmCode.Alarm20;
                return;
            }
            try
            {
                using (SafeFileHandle handle = NativeMethods.CreateFile(devicePath, NativeMethods.GENERIC_READ | NativeMethods.GENERIC_WRITE, 3, IntPtr.Zero, 3, 0, IntPtr.Zero))
                {
                    if (handle.IsInvalid)
                    {
                        LastCommError = AlarmCode.Alarm2;
                        return;
                    }
                }
                ValidHandle = true;
                PortOpened = DateTime.Now;
            }
            catch (Exception ex)
            {
                ErrorDetails = ex.Message;
                LastCommError = AlarmCode.Alarm1;
            }
        }

        internal override void Close()
        {
            ValidHandle = false;
        }

        /// <summary>
        /// No handle stays open between exchanges, so this is Close.
        /// </summary>
        internal override void ForceClose()
        {
            Close();
        }

        internal override bool IsOpen()
        {
            return ValidHandle;
        }

        internal override bool IsConnectable()
        {
            return true;
        }

        /// <summary>
        /// The LED-mode handshake; its whole 64-byte report is kept as responseData, since
        /// ParseInterfaceInfo reads the serial number and calibration bytes past byte 15. Returns
        /// 0 on success, 1 on failure.
        /// </summary>
        internal override int Connect(InterfaceInfo info, ushort retries = 2)
        {
            DeviceConnection connection = CommandBuilder.BuildSetLedMode(LEDMode);
            try
            {
                Transfer(connection, retries, DeviceConnection.HidReportSize, 0);
                if (LastCommError != AlarmCode.Alarm0)
                {
                    return 1;
                }
                responseData = connection.response;
                ParseInterfaceInfo(info, connection);
                SerialNumber = info.SerialNumber;
            }
            catch
            {
                LastCommError = AlarmCode.Alarm1;
                return 1;
            }
            finally
            {
                connection.Dispose();
            }
            return 0;
        }

        internal override void Transfer(DeviceConnection connection, ushort retries, uint responseLength = 0, byte replyCode = 0)
        {
            LastCommError = AlarmCode.Alarm0;
            ErrorDetails = string.Empty;
            if (!ValidHandle)
            {
                LastCommError = AlarmCode.Alarm5;
            }
            else
            {
                LastCommError = connection.SendCommand(connection, retries, INTERFACE_TYPE.LTIHID, responseLength, null, null, devicePath, replyCode);
            }
            if (LastCommError != AlarmCode.Alarm0)
            {
                ReportError(connection);
            }
        }

        /// <summary>
        /// The device's own error text for its error reply (Alarm17, code at byte 3), else the
        /// alarm name.
        /// </summary>
        internal override void ReportError(DeviceConnection connection)
        {
            if (LastCommError == AlarmCode.Alarm17 && connection != null && connection.response.Count > 3)
            {
                ErrorDetails = GetErrorText(connection.response[3]);
            }
            else
            {
                ErrorDetails = LastCommError.ToString();
            }
        }

        /// <summary>
        /// A HID link has no host baud rate: only the cradle's link to the logger is switched. The
        /// reply must start 'Z', 'w', 7 (Alarm14 otherwise); after resetDelay half seconds the
        /// cradle and CurrentSpeed fall back to the previous speed.
        /// </summary>
        internal override AlarmCode SetSpeed(INTERFACE_SPEED speed, byte baudCode = 0, byte resetDelay = 0)
        {
            if (baudCode == 0)
            {
                baudCode = GetBaudCode(speed);
            }
            DeviceConnection connection = CommandBuilder.BuildSetSpeed(baudCode, resetDelay);
            List<byte> reply = ExchangeFrame(connection, 12u, 2);
            connection.Dispose();
            if (LastCommError != AlarmCode.Alarm0)
            {
                return LastCommError;
            }
            if (reply[0] != DeviceConnection.FrameStart || reply[1] != 'w' || reply[2] != 7)
            {
                return AlarmCode.Alarm14;
            }
            PreviousSpeed = CurrentSpeed;
            CurrentSpeed = (int)speed;
            if (resetDelay != 0)
            {
                ResetSpeed = DateTime.Now.AddMilliseconds(500 * resetDelay);
                System.Timers.Timer timer = new System.Timers.Timer(500 * resetDelay);
                timer.Elapsed += RestoreSpeed;
                timer.AutoReset = false;
                timer.Enabled = true;
            }
            else
            {
                ResetSpeed = DateTime.MinValue;
            }
            return AlarmCode.Alarm0;
        }

        internal void RestoreSpeed(object sender, EventArgs e)
        {
            int currentSpeed = CurrentSpeed;
            CurrentSpeed = PreviousSpeed;
            PreviousSpeed = currentSpeed;
        }
    }
}
