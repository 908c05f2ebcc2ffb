using System;
using System.Collections.Generic;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DraveFen.SDK.DraveFenIO
{
    // This class holds a message transmitted to a port and its response.
    [Serializable, ComVisible(true)]
    public class PortMessage
    {
        /// <summary>
        /// The handle id and timeout start at zero until set.
        /// </summary>
        private int handleid;
        private int messagetimeout;

        /// <summary>
        /// Public fields start as empty lists, so a new message has nothing to transmit and no
        /// response.
        /// </summary>
        public List<byte> Transmit;
        public List<byte> Response;

        public PortMessage()
        {
            Transmit = new List<byte>();
            Response = new List<byte>();
        }

        // Gets Sets the handle id
        public int HandleID
        {
            get
            {
                return this.handleid;
            }
            set
            {
                this.handleid = value;
            }
        }

        // Gets Sets the message timeout
        public int MessageTimeout
        {
            get
            {
                return this.messagetimeout;
            }
            // The value is stored as given; no range check is made.
            set
            {
                this.messagetimeout = value;
            }
        }
    }
} // namespace
