namespace DraveFen.SDK.DraveFenIO
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Information about a Port.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class PortInfo
    {
        private COMMPORT_TYPE porttype;
        private uint portindex;
        private uint deviceid;
        private string devicetype;
        private string description;
        private string serialnumber;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public PortInfo()
        {

            // The port type starts as UNDEFINED until the port is found.
            porttype = COMMPORT_TYPE.UNDEFINED;
            portindex = 0;
            deviceid = 0;
            devicetype = "";
            description = "";
            serialnumber = "";
        }

        /// <summary>
        /// Type of port, describes whether it is a serial port or USB port.
        /// </summary>
        public COMMPORT_TYPE PortType
        {
            set { porttype = value; }
            get { return porttype; }
        }


        /// <summary>
        /// idndex of the port when calling InitializeDeviceAtIndex
        /// </summary>
        public uint PortIndex
        {
            // This index is what the summary says is passed to InitializeDeviceAtIndex.
            set { portindex = value; }
            get { return portindex; }
        }

        /// <summary>
        /// The device id of a USB port.
        /// </summary>
        public uint DeviceID
        {
            set { deviceid = value; }
            get { return deviceid; }
        }

        /// <summary>
        /// Device type of the connected device.
        /// </summary>
        public string DeviceType
        {
            set { devicetype = value; }
            get { return devicetype; }
        }

        /// <summary>
        /// Description of the port.
        /// </summary>
        public string Description
        {
            set { description = value; }
            get { return description; }
        }


        /// <summary>
        /// Serial number of the connected device.
        /// </summary>
        public string SerialNumber
        {
            set { serialnumber = value; }
            get { return serialnumber; }
        }

    }
}
