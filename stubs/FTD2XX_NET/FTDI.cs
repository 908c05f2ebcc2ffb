// Stand-in for the FTDI D2XX driver wrapper FTD2XX_NET, which drives the logger's USB cradle and is
// not served by any package registry here. It is a plain stand-in for the device's end: it loads no
// driver, finds no device (GetNumberOfDevices reports 0 with FT_OK) and answers every open, set and
// I/O call with FT_DEVICE_NOT_FOUND. Only the members that the SDK calls are declared.
namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_DEVICE_NOT_FOUND = 2
        }

        public enum FT_DEVICE
        {
        }

        public class FT_DEVICE_INFO_NODE
        {
            public FT_DEVICE Type;
            public uint ID;
            public uint LocId;
            public string SerialNumber;
            public string Description;
        }

        public FTDI()
        {
        }

        /// <summary>Always false: no device can be opened.</summary>
        public bool IsOpen
        {
            get { return false; }
        }

        /// <summary>Reports the number of attached devices, which is always 0 here.</summary>
        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = 0;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist) { return FT_STATUS.FT_DEVICE_NOT_FOUND; }
        public FT_STATUS Rescan() { return FT_STATUS.FT_DEVICE_NOT_FOUND; }
        public FT_STATUS Reload(ushort VendorID, ushort ProductID) { return FT_STATUS.FT_DEVICE_NOT_FOUND; }
        public FT_STATUS OpenByLocation(uint location) { return FT_STATUS.FT_DEVICE_NOT_FOUND; }
        public FT_STATUS OpenBySerialNumber(string serialnumber) { return FT_STATUS.FT_DEVICE_NOT_FOUND; }
        public FT_STATUS Close() { return FT_STATUS.FT_DEVICE_NOT_FOUND; }
        public FT_STATUS CyclePort() { return FT_STATUS.FT_DEVICE_NOT_FOUND; }
        public FT_STATUS Purge(uint purgemask) { return FT_STATUS.FT_DEVICE_NOT_FOUND; }
        public FT_STATUS SetBaudRate(uint BaudRate) { return FT_STATUS.FT_DEVICE_NOT_FOUND; }
        public FT_STATUS SetDataCharacteristics(byte DataBits, byte StopBits, byte Parity) { return FT_STATUS.FT_DEVICE_NOT_FOUND; }
        public FT_STATUS SetFlowControl(ushort FlowControl, byte Xon, byte Xoff) { return FT_STATUS.FT_DEVICE_NOT_FOUND; }
        public FT_STATUS SetTimeouts(uint ReadTimeout, uint WriteTimeout) { return FT_STATUS.FT_DEVICE_NOT_FOUND; }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            numBytesWritten = 0;
            return FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            numBytesRead = 0;
            return FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS GetRxBytesAvailable(ref uint RxQueue)
        {
            RxQueue = 0;
            return FT_STATUS.FT_DEVICE_NOT_FOUND;
        }
    }
}
