using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Devices
{
    /// <summary>
    /// Win32 HID, SetupAPI and file calls behind the HID channel. Where hid.dll, setupapi.dll or
    /// kernel32.dll are missing, each call throws (DllNotFoundException) into its caller's catch.
    /// </summary>
    internal static class NativeMethods
    {
        internal const int GENERIC_READ = unchecked((int)0x80000000);

        internal const int GENERIC_WRITE = 0x40000000;

        internal const int FILE_FLAG_OVERLAPPED = 0x40000000;

        internal const int DIGCF_PRESENT = 0x02;

        internal const int DIGCF_DEVICEINTERFACE = 0x10;

        [DllImport("hid.dll", SetLastError = true)]
        internal static extern void HidD_GetHidGuid(ref Guid hidGuid);

        [DllImport("hid.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool HidD_GetAttributes(SafeFileHandle hidDeviceObject, ref HidDeviceApi.HiddAttributes attributes);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern SafeFileHandle CreateFile(string fileName, int desiredAccess, int shareMode, IntPtr securityAttributes, int creationDisposition, int flagsAndAttributes, IntPtr templateFile);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern IntPtr SetupDiGetClassDevs(ref Guid classGuid, IntPtr enumerator, IntPtr parentWindow, int flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiEnumDeviceInterfaces(IntPtr deviceInfoSet, IntPtr deviceInfoData, ref Guid interfaceClassGuid, int memberIndex, ref DeviceInterfaceFinder.DeviceInterfaceData deviceInterfaceData);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr deviceInfoSet, ref DeviceInterfaceFinder.DeviceInterfaceData deviceInterfaceData, IntPtr deviceInterfaceDetailData, int deviceInterfaceDetailDataSize, ref int requiredSize, IntPtr deviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);
    }

    /// <summary>
    /// Holds the attributes block HidD_GetAttributes fills for one open HID device.
    /// </summary>
    internal class HidDeviceApi
    {
        /// <summary>
        /// HIDD_ATTRIBUTES: Size must be set to the struct's size before the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct HiddAttributes
        {
            internal int Size;

            internal ushort VendorId;

            internal ushort ProductCode;

            internal ushort VersionNumber;
        }

        internal HiddAttributes Attributes;
    }

    /// <summary>
    /// Lists the device paths of the present interfaces of one device interface class.
    /// </summary>
    internal class DeviceInterfaceFinder
    {
        /// <summary>
        /// SP_DEVICE_INTERFACE_DATA.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct DeviceInterfaceData
        {
            internal int Size;

            internal Guid InterfaceClassGuid;

            internal int Flags;

            internal IntPtr Reserved;
        }

        /// <summary>
        /// Fills devicePaths from slot 0 with the paths of the present interfaces of classGuid,
        /// at most devicePaths.Length of them; the other slots keep their value. Returns true when
        /// at least one path was found.
        /// </summary>
        internal bool GetDevicePath(Guid classGuid, ref string[] devicePaths)
        {
            int found = 0;
            IntPtr deviceInfoSet = NativeMethods.SetupDiGetClassDevs(ref classGuid, IntPtr.Zero, IntPtr.Zero, NativeMethods.DIGCF_PRESENT | NativeMethods.DIGCF_DEVICEINTERFACE);
            if (deviceInfoSet == new IntPtr(-1))
            {
                return false;
            }
            try
            {
                DeviceInterfaceData data = new DeviceInterfaceData();
                data.Size = Marshal.SizeOf(data);
                for (int index = 0; found < devicePaths.Length && NativeMethods.SetupDiEnumDeviceInterfaces(deviceInfoSet, IntPtr.Zero, ref classGuid, index, ref data); index++)
                {
                    int required = 0;
                    NativeMethods.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref data, IntPtr.Zero, 0, ref required, IntPtr.Zero);
                    IntPtr detail = Marshal.AllocHGlobal(required);
                    try
                    {
                        // SP_DEVICE_INTERFACE_DETAIL_DATA.cbSize: 8 on 64-bit, 4 plus one
                        // character on 32-bit; the path starts at offset 4.
                        Marshal.WriteInt32(detail, IntPtr.Size == 8 ? 8 : 4 + Marshal.SystemDefaultCharSize);
                        if (NativeMethods.SetupDiGetDeviceInterfaceDetail(deviceInfoSet, ref data, detail, required, ref required, IntPtr.Zero))
                        {
                            devicePaths[found] = Marshal.PtrToStringAuto(new IntPtr(detail.ToInt64() + 4));
                            found++;
                        }
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(detail);
                    }
                }
            }
            finally
            {
                NativeMethods.SetupDiDestroyDeviceInfoList(deviceInfoSet);
            }
            return found > 0;
        }
    }
}
