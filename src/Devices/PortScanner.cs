/*
 * Builds a list of attached devices by probing serial ports, FTDI USB devices and HID interfaces,
 * with EnumeratePorts choosing which scanners run for a requested port type. Each scanner appends
 * PortInfo entries to the caller's list and returns SUCCESS, or FAILURE when an exception or
 * driver call fails, keeping any entries it already added. The list is never cleared, so earlier
 * contents stay and count towards the reported total. WaitForUnlock and CreateHandle are separate
 * helpers for a DraveFenHandle and share no state with the scanners.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using FTD2XX_NET;
using System.IO.Ports;
using System.Xml.Serialization;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    /// \cond SUPPRESS_DOXYGEN_CODE
    internal static class PortScanner
    {
        /// <summary>
        /// Blocks the calling thread, polling every 100 ms, until handle.Locked is false, and
        /// returns the flag as read after the loop ends. It has no timeout of its own.
        /// </summary>
        internal static bool WaitForUnlock(DraveFenHandle handle)
        {
            while (handle.Locked)
            {
                // Once more than 17 seconds have passed since the last read, the pending comm
                // error is cleared on each pass, so a stale lock keeps clearing it until the lock
                // is released.
                if ((DateTime.Now - handle.LastReadTime).TotalSeconds > 17)
                {
                    handle.CommErrorPending = false;
                    Thread.Sleep(1);
                }
                if (handle.Locked)
                {
                    Thread.Sleep(100);
                }
            }
            return handle.Locked;
        }

        internal static DraveFenHandle CreateHandle()
        {
            return new DraveFenHandle();
        }

        /// <summary>
        /// Reports whether a port type is usable: SERIAL, USB, BLUETOOTH and SERIALBLUETOOTH give
        /// true, while ANDROID and any other value, including ALL and HID, give false.
        /// </summary>
        internal static bool IsPortTypeEnabled(COMMPORT_TYPE CommPortType)
        {
            bool bEnabled = false;
            switch (CommPortType)
            {
                case COMMPORT_TYPE.SERIAL:
                    bEnabled = true;
                    break;
                case COMMPORT_TYPE.USB:
                    bEnabled = true;
                    break;
                case COMMPORT_TYPE.BLUETOOTH:
                    bEnabled = true;
                    break;
                case COMMPORT_TYPE.ANDROID:
                    bEnabled = false;
                    break;
                case COMMPORT_TYPE.SERIALBLUETOOTH:
                    bEnabled = true;
                    break;
                default:
                    bEnabled = false;
                    break;
            }
            return bEnabled;
        }

        /// <summary>
        /// Dispatches on CommPortType to one or more scanners that append to m_PortList.
        /// PortsScanned is zeroed first and then set to the list's total count, which includes any
        /// entries present before the call; the early returns for MULTIIO, IRDA and out-of-range
        /// types leave it at zero.
        /// </summary>
        internal static ERROR_CODES EnumeratePorts(List<PortInfo> m_PortList, ref int PortsScanned, COMMPORT_TYPE CommPortType, PORT_FLAGS Flags)
        {
            PortsScanned = 0;
            ERROR_CODES ErrCode;

            // ALL runs USB, then serial, then HID, and keeps going after a failure so that later
            // scanners still add their devices. Any single failure turns the overall result into
            // FAILURE.
            if (CommPortType == COMMPORT_TYPE.ALL)
            {
                bool bFailed = false;
                ErrCode = ScanUSBPorts(m_PortList, Flags);
                if (ErrCode != ERROR_CODES.SUCCESS)
                {
                    bFailed = true;
                }
                // Under ALL the serial scan is given OneStop, while a SERIAL-only request at the
                // next branch passes OneAndHalfStop.
                ErrCode = ScanSerialPorts(m_PortList, Flags, StopBitsMode.OneStop);
                if (ErrCode != ERROR_CODES.SUCCESS)
                {
                    bFailed = true;
                }
                ErrCode = ScanHIDPorts(m_PortList);
                if (ErrCode != ERROR_CODES.SUCCESS)
                {
                    bFailed = true;
                }
                if (bFailed)
                {
                    ErrCode = ERROR_CODES.FAILURE;
                }
            }
            else if (CommPortType == COMMPORT_TYPE.SERIAL)
            {
                // The StopBitsMode argument is passed through, but ScanSerialPorts does not read
                // it, so serial scans differ only in which branch reached them.
                ErrCode = ScanSerialPorts(m_PortList, Flags, StopBitsMode.OneAndHalfStop);
            }
            else if (CommPortType == COMMPORT_TYPE.USB)
            {
                ErrCode = ScanUSBPorts(m_PortList, Flags);
            }
            else if (CommPortType == COMMPORT_TYPE.BLUETOOTH)
            {
                ErrCode = ScanSerialPorts(m_PortList, Flags, StopBitsMode.TwoStop);
            }
            else if (CommPortType == COMMPORT_TYPE.SERIALBLUETOOTH)
            {
                ErrCode = ScanSerialPorts(m_PortList, Flags, StopBitsMode.OneStop);
            }
            else if ((CommPortType == COMMPORT_TYPE.MULTIIO) || (CommPortType == COMMPORT_TYPE.IRDA))
            {
                // Not yet supported.
                return ERROR_CODES.UNSUPPORTED_COMMS;
            }
            else if (CommPortType == COMMPORT_TYPE.ANDROID)
            {
                // Unlike MULTIIO and IRDA, ANDROID does not return early, so PortsScanned is still
                // set from the list count.
                ErrCode = ERROR_CODES.UNSUPPORTED_COMMS;
            }
            else if (CommPortType == COMMPORT_TYPE.HID)
            {
                ErrCode = ScanHIDPorts(m_PortList);
            }
            else
            {
                return ERROR_CODES.PARAMETER_OUT_OF_RANGE;
            }

            PortsScanned = m_PortList.Count;
            return ErrCode;
        }

        /// <summary>
        /// Opens each serial port name reported by the system, unless it appears in
        /// DeviceConstants.PortsInUse, and queries it for firmware and revision. A port that opens
        /// without error and answers Connect becomes an entry. Excluded ports are still listed,
        /// without being opened, under a separate device type.
        /// </summary>
        private static ERROR_CODES ScanSerialPorts(List<PortInfo> m_PortList, PORT_FLAGS Flags, StopBitsMode SerialType = StopBitsMode.OneStop)
        {
            try {
                // Get all the port names and put them in a string array
                string[] port_names = System.IO.Ports.SerialPort.GetPortNames();

				int i = 0;


				// With no port names the loop is skipped and SUCCESS is returned with nothing
				// added.
				if (port_names.Length > 0)
                {
                    for (i = 0; i < port_names.Length; i++)
                    {
                        // are any first in the system exclusion list?
                        bool bSysExcl = false;
                        // The comparison is exact and case-sensitive, and scanning continues after
                        // a match, which only affects speed.
                        foreach( var ex in DeviceConstants.PortsInUse){
                            if (port_names[i] == ex){
                                bSysExcl = true;
                            }
                        }

                        // Only scan if its not excluded by the system
                        if (bSysExcl == false)
                        {
                            SerialPortDevice pc = new SerialPortDevice(port_names[i], 0);
                            // NO_MODEM_CHECK decides the boolean given to Open; by default true is
                            // passed.
                            if (Flags.HasFlag(PORT_FLAGS.NO_MODEM_CHECK))
                            {
                                pc.Open(false);
                            }
                            else
                            {
                                pc.Open(true);
                            }
                            if (pc.LastCommError == AlarmCode.NONE)
                            {
                                // Setup device info structure.
                                InterfaceInfo si = new InterfaceInfo();

                                // Get device info.
                                if (pc.Connect(si, 2) == (int)ERROR_CODES.SUCCESS)
                                {
                                    PortInfo info = new PortInfo();
                                    // Firmware version 1 or 2 is classed as SERIAL with its own
                                    // device-type text, and any other version, including 0, is
                                    // classed as BLUETOOTH.
                                    if (pc.FirmwareVersion == 1)
                                    {
                                        info.PortType = COMMPORT_TYPE.SERIAL;
                                        info.DeviceType = ResourceStrings.GetString(9525);
                                    }
                                    else if (pc.FirmwareVersion == 2)
                                    {
                                        info.PortType = COMMPORT_TYPE.SERIAL;
                                        info.DeviceType = ResourceStrings.GetString(9558);
                                    }
                                    else
                                    {
                                        info.PortType = COMMPORT_TYPE.BLUETOOTH;
                                        info.DeviceType = ResourceStrings.GetString(9585);
                                    }

                                    // The device type is extended with the firmware version, a
                                    // separator string, and the major and minor revision numbers
                                    // joined with no separator between them.
                                    info.DeviceType += pc.FirmwareVersion.ToString() + ResourceStrings.GetString(240) + pc.RevisionMajor.ToString() + pc.RevisionMinor.ToString();
                                    info.Description = port_names[i];
                                    // The port index is the port name with a resource string
                                    // removed, parsed as an unsigned number. If anything other
                                    // than digits remains, Convert throws, the catch returns
                                    // FAILURE, and the remaining ports are not scanned.
                                    info.PortIndex = Convert.ToUInt32(port_names[i].Replace(ResourceStrings.GetString(5614), ""));
                                    m_PortList.Add(info);
                                }
                            }
                            // Close and ForceClose run for every port that was opened, whether or
                            // not the probe succeeded, so ports are not left held by the scan.
                            pc.Close();
                            pc.ForceClose();
                        } else
                        {
                            // Excluded ports are recorded as SERIAL without any probing, so their
                            // entry carries no firmware or revision data.
                            PortInfo info = new PortInfo();
                            info.PortType = COMMPORT_TYPE.SERIAL;
                            info.DeviceType = ResourceStrings.GetString(9626);
                            info.Description = port_names[i];
                            info.PortIndex = Convert.ToUInt32(port_names[i].Replace(ResourceStrings.GetString(5614), ""));
                            m_PortList.Add(info);
                        }
                    }
                }
                return ERROR_CODES.SUCCESS;
            } catch
            {
                return ERROR_CODES.FAILURE;
            }
        }

        /// <summary>
        /// Lists FTDI devices through the FTD2XX_NET wrapper, optionally rescanning or reloading
        /// the driver first, and adds an entry for each device whose ID equals 0x0403EA30.
        /// </summary>
        private static ERROR_CODES ScanUSBPorts(List<PortInfo> m_PortList, PORT_FLAGS Flags)
        {
            try {
                FTD2XX_NET.FTDI ftdi = new FTD2XX_NET.FTDI();

                uint ui_Devices = 0;

                // ReScan the ports if asked to....
                if (Flags.HasFlag(PORT_FLAGS.USB_RESCAN))
                {
                    // The status returned by Rescan, and by Reload below, is not checked, so a
                    // failed rescan or reload still goes on to counting devices.
                    FTDI.FT_STATUS ftStatus = ftdi.Rescan();
                }

                if (Flags.HasFlag(PORT_FLAGS.DRIVER_RELOAD))
                {
                    FTDI.FT_STATUS ftStatus = ftdi.Reload(0x0304, 0xEA30);
                }

                // If the device count cannot be read, FAILURE is returned before anything is
                // added; a count of zero is treated as success.
                if (ftdi.GetNumberOfDevices(ref ui_Devices) != FTDI.FT_STATUS.FT_OK)
                {
                    return ERROR_CODES.FAILURE;
                }
                else
                {
                    if (ui_Devices == 0)
                    {
                        return ERROR_CODES.SUCCESS;
                    }

                    // The array is sized from the count just read and filled in place by
                    // GetDeviceList.
                    FTDI.FT_DEVICE_INFO_NODE[] details = new FTDI.FT_DEVICE_INFO_NODE[ui_Devices];

                    if (ftdi.GetDeviceList(details) != FTDI.FT_STATUS.FT_OK)
                    {
                        return ERROR_CODES.FAILURE;
                    }

                    for (uint i_item = 0; i_item < ui_Devices; i_item++)
                    {
                        if (details[i_item].ID == 0x0403EA30)
                        {
                            PortInfo info = new PortInfo();
                            info.DeviceType = details[i_item].Type.ToString(ResourceStrings.GetString(2787));
                            info.SerialNumber = details[i_item].SerialNumber.ToString();
                            info.Description = details[i_item].Description.ToString();
                            // LocId is stored as PortIndex, so USB entries are identified by their
                            // location ID and not by a COM number.
                            info.PortIndex = Convert.ToUInt32(details[i_item].LocId);
                            info.DeviceID = Convert.ToUInt32(details[i_item].ID);
                            info.PortType = COMMPORT_TYPE.USB;
                            m_PortList.Add(info);
                        }
                    }
                }
                return ERROR_CODES.SUCCESS;
            } catch
            {
                return ERROR_CODES.FAILURE;
            }

        }

        /// <summary>
        /// Finds HID interfaces through the HID class GUID, opens each path for attribute queries,
        /// and lists those whose vendor ID matches DeviceConstants.HidVendorId, classing them by
        /// product code.
        /// </summary>
        private static ERROR_CODES ScanHIDPorts(List<PortInfo> m_PortList)
        {
            const int BUFFER_SIZE = 128;
            HidDeviceApi HIDApi = new HidDeviceApi();
            DeviceInterfaceFinder finder = new DeviceInterfaceFinder();

            try
            {
                Guid guidHID = Guid.Empty;
                // The path buffer has a fixed size of 128. Slots the finder leaves null are
                // skipped in the loop below.
                string[] SecondaryDevicePaths = new string[BUFFER_SIZE];

                NativeMethods.HidD_GetHidGuid(ref guidHID);
                bool bSuccess = finder.GetDevicePath(guidHID, ref SecondaryDevicePaths);
                if (bSuccess)
                {
                    for (int ii = 0; ii < SecondaryDevicePaths.Length; ii++)
                    {
                        if (SecondaryDevicePaths[ii] != null)
                        {
                            // The access value of 0 opens the device only to query attributes.
                            // Share mode 3 allows read and write sharing with other handles, and
                            // creation disposition 3 opens only an existing device.
                            SafeFileHandle NewHIDHandle = NativeMethods.CreateFile(SecondaryDevicePaths[ii], 0x00000000, 3, IntPtr.Zero, 3, 0x00000000, IntPtr.Zero);
                            if (!NewHIDHandle.IsInvalid)
                            {
                                // The Size field has to hold the structure's size before
                                // HidD_GetAttributes is called, as the Win32 HID API requires.
                                HIDApi.Attributes.Size = Marshal.SizeOf(HIDApi.Attributes);
                                bSuccess = NativeMethods.HidD_GetAttributes(NewHIDHandle, ref HIDApi.Attributes);
                                if ((bSuccess) && (HIDApi.Attributes.VendorId == DeviceConstants.HidVendorId))
                                {
                                    // The mask 0x2FFF clears bit 12 and the top two bits. For
                                    // example, product code 0x3000 masks to 0x2000 and gets
                                    // DeviceID 6, and 0x2010 masks to itself and gets DeviceID 7.
                                    if ((HIDApi.Attributes.ProductCode & 0x2FFF) == 0x2000)
                                    {
                                        PortInfo info = new PortInfo();
                                        info.DeviceType = ResourceStrings.GetString(9639);
                                        info.SerialNumber = "";
                                        info.Description = SecondaryDevicePaths[ii];
                                        info.PortIndex = 0;
                                        info.DeviceID = 6;
                                        info.PortType = COMMPORT_TYPE.HID;
                                        m_PortList.Add(info);
                                    }
                                    else if ((HIDApi.Attributes.ProductCode & 0x2FFF) == 0x2010)
                                    {
                                        PortInfo info = new PortInfo();
                                        info.DeviceType = ResourceStrings.GetString(9639);
                                        info.SerialNumber = "";
                                        info.Description = SecondaryDevicePaths[ii];
                                        info.PortIndex = 0;
                                        info.DeviceID = 7;
                                        info.PortType = COMMPORT_TYPE.HID;
                                        m_PortList.Add(info);
                                    } else
                                    {
                                        PortInfo info = new PortInfo();
                                        // Unrecognised products from the matching vendor are still
                                        // listed, with the vendor and product IDs written in
                                        // upper-case hex in the device-type text.
                                        info.DeviceType = ResourceStrings.GetString(9654) + Convert.ToString((int)HIDApi.Attributes.VendorId, 16).ToUpper() + ResourceStrings.GetString(9663) + Convert.ToString((int)HIDApi.Attributes.ProductCode, 16).ToUpper();
                                        info.SerialNumber = ResourceStrings.GetString(9674);
                                        info.Description = SecondaryDevicePaths[ii];
                                        // Only the low 15 bits are kept, so a product code of
                                        // 0x8123 is stored as 0x0123.
                                        info.PortIndex = (UInt16)(HIDApi.Attributes.ProductCode & 0x7FFF);  // Save the mode in the Logger Port Index.
                                        info.DeviceID = 0;                                                // Unknown
                                        info.PortType = COMMPORT_TYPE.HID;
                                        m_PortList.Add(info);
                                    }
                            }   
                            }
                            // The handle is closed for every non-null path, including one that
                            // failed to open or had another vendor ID.
                            NewHIDHandle.Close();
                        }
                    }

                }

                // SUCCESS is also returned when GetDevicePath fails, so no HID interfaces found
                // and a failed lookup give the same result.
                return ERROR_CODES.SUCCESS;
            }
            catch
            {
                return ERROR_CODES.FAILURE;
            }
        }

    }
    /// \endcond
}
