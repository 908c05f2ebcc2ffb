using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DraveFen.SDK.DraveFenIO
{
    /// <summary>
    /// Defines the network configuration of an ltwifi product.
    /// </summary>
    [Serializable, ComVisible(true)]
    public class NetworkInfo
    {
        public NetworkInfo()
        {
            // Everything starts empty or zero, so the static address fields have no effect until
            // set.
            NetWorkConfig = NETWORK_FLAGS.NONE;
            // Addresses are held as 32-bit unsigned values; zero means no address has been set.
            IPAddress = 0;
            NetMask = 0;
            Gateway = 0;
            PrimaryDNS = 0;
            AlternateDNS = 0;
            MTU = 0;
            AlternateKey1 = 0;
            AlternateKey2 = 0;
            AlternateKey3 = 0;
            AlternateKey4 = 0;
            DefaultRounds = 0;
            WifiPower = 0;
            LTServerPort = 0;
            ReportInterval = 0;
            LTServerURL = "";
            ServerUserName = "";
            ServerPassword = "";
            ServerID = "";
            UpdatePath = "";
            // Capacity of 20 is only a starting size; the list begins empty and can grow.
            WPASettings = new List<WPASetting>(20);
        }

        /// <summary>
        /// Describes the network settings that are enabled
        /// </summary>
        public NETWORK_FLAGS NetWorkConfig { get; set; }

        /// <summary>
        /// The ip address of the device if static addresses are used
        /// </summary>
        public uint IPAddress { get; set; }

        /// <summary>
        /// The network mask if static addresses are used
        /// </summary>
        public uint NetMask { get; set; }

        /// <summary>
        /// The network gateway if static addresses are used
        /// </summary>
        public uint Gateway { get; set; }

        /// <summary>
        /// The primary dns server if static addresses are used
        /// </summary>
        public uint PrimaryDNS { get; set; }

        /// <summary>
        /// The alternate dns server if static addresses are used
        /// </summary>
        public uint AlternateDNS { get; set; }

        /// <summary>
        /// The maximum transmission unit
        /// </summary>
        public UInt16 MTU { get; set; }

        /// <summary>
        /// Four 32-bit alternate keys; all default to zero.
        /// </summary>
        public UInt32 AlternateKey1 { get; set; }
        public UInt32 AlternateKey2 { get; set; }
        public UInt32 AlternateKey3 { get; set; }
        public UInt32 AlternateKey4 { get; set; }
        public short DefaultRounds { get; set; }
        public short WifiPower { get; set; }

        public string LTServerURL { get; set; }

        /// <summary>
        /// A 16-bit port, so the range is 0 to 65535; zero is the default.
        /// </summary>
        public UInt16 LTServerPort { get; set; }

        public string ServerUserName { get; set; }

        public string ServerPassword { get; set; }

        public string ServerID { get; set; }

        public string UpdatePath { get; set; }

        /// <summary>
        /// Report interval starts at zero.
        /// </summary>
        public int ReportInterval { get; set; }

        /// <summary>
        /// ReportIntervalBattery is not set in the constructor, so it starts at the int default of
        /// zero.
        /// </summary>
        public int ReportIntervalBattery { get; set; }

        /// <summary>
        /// A settable property, so the list can be replaced or set to null after construction.
        /// </summary>
        public List<WPASetting> WPASettings { get; set; }
    } // class NetworkInfo
} // namespace
