namespace DraveFen.SDK.DraveFenIO
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Specific audit information.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class AuditEntry
    {
        private uint sizeinbytes;
        private AUDIT_EVENT_ID eventid;
        private DateTime signaturetimestamp;
        private int timezonebias;
        private AUDIT_FLAGS auditflags;
        private DateTime serversystemtime;
        private UInt16 serverdaylightsave;
        private int servertimezonebias;
        private string username;
        private string fullname;
        private string description;
        private string email;
        private string eventinfo;
        private string filename;
        private string logtagid;
        private string logtaguserid;
        private string workstation;
        private string timezonename;
        private string servername;

        #region Public Interface

        /// <summary>
        /// Default Constructor
        /// </summary>
        public AuditEntry()
        {
            // Every string field starts as an empty string rather than null, so a COM client or
            // serializer reading a fresh entry never meets a null reference; the DateTime fields
            // start at DateTime.MinValue, which stands for "not set".
            sizeinbytes=0;
            // The event defaults to GENERAL and the flags to NONE until the entry is filled in.
            eventid = AUDIT_EVENT_ID.GENERAL;
            signaturetimestamp = DateTime.MinValue;
            timezonebias = 0;
            auditflags = AUDIT_FLAGS.NONE;
            serversystemtime = DateTime.MinValue;
            serverdaylightsave = 0;
            servertimezonebias = 0;
            username = "";
            fullname = "";
            description = "";
            email = "";
            eventinfo = "";
            filename = "";
            logtagid = "";
            logtaguserid = "";
            workstation = "";
            timezonename = "";
            servername = "";
        }

        /// <summary>
        /// Audit Entry Size In Bytes
        /// </summary>
        public uint SizeInBytes
        {
            // Stored as given; nothing here checks it against the real size of the entry.
            set { sizeinbytes = value; }
            get { return sizeinbytes; }
        }


        /// <summary>
        /// Audit Event
        /// </summary>
        public AUDIT_EVENT_ID EventID
        {
            set { eventid = value; }
            get { return eventid; }
        }



        /// <summary>
        /// System signature timestamp.
        /// </summary>
        public DateTime SignatureTimeStamp
        {
            // Stays DateTime.MinValue when no timestamp was set, so check for that before
            // converting or showing it.
            set { signaturetimestamp = value; }
            get { return signaturetimestamp; }
        }

        /// <summary>
        /// Timezone bias in minutes.
        /// </summary>
        public int TimeZoneBias
        {
            // Bias in minutes, per the summary; a signed int, so both east and west offsets fit.
            set { timezonebias = value; }
            get { return timezonebias; }
        }

        /// <summary>
        /// Flags describing operation.
        /// </summary>
        public AUDIT_FLAGS AuditFlags
        {
            set { auditflags = value; }
            get { return auditflags; }
        }

        /// <summary>
        /// Server time at creation of the audit entry.
        /// </summary>
        public DateTime ServerSystemTime
        {
            set { serversystemtime = value; }
            get { return serversystemtime; }
        }

        /// <summary>
        /// Stores whether or not daybight savings was in effect at the time of the entry - 1 if true; 0 if false.
        /// </summary>
        public UInt16 ServerDayLightSave
        {
            // Only 0 and 1 have a stated meaning, but any UInt16 is accepted without a check.
            set { serverdaylightsave = value; }
            get { return serverdaylightsave; }
        }

        /// <summary>
        /// Stores the server's timezone bias (in minutes).
        /// </summary>
        public int ServerTimeZoneBias
        {
            // Kept apart from TimeZoneBias so that the server's offset and the local offset can
            // differ.
            set { servertimezonebias = value; }
            get { return servertimezonebias; }
        }

        /// <summary>
        /// The user name of the windows account that is/was logged on the PC.
        /// </summary>
        public string UserName
        {
            set { username = value; }
            get { return username; }
        }


        /// <summary>
        /// The full name of the windows account that is/was logged on the PC.
        /// </summary>
        public string FullName
        {
            set { fullname = value; }
            get { return fullname; }
        }


        /// <summary>
        /// System description of the signing PC.
        /// </summary>
        public string Description
        {
            set { description = value; }
            get { return description; }
        }


        /// <summary>
        /// Email address.
        /// </summary>
        public string Email
        {
            set { email = value; }
            get { return email; }
        }

        /// <summary>
        /// Detail relevant to the audit event type.
        /// </summary>
        public string EventInfo
        {
            set { eventinfo = value; }
            get { return eventinfo; }
        }

        /// <summary>
        /// File name of the saved data file;
        /// </summary>
        public string FileName
        {
            set { filename = value; }
            get { return filename; }
        }

        /// <summary>
        /// ID of the logger that was signed.
        /// </summary>
        public string DraveFenID
        {
            // The public name DraveFenID maps to the field logtagid.
            set { logtagid = value; }
            get { return logtagid; }
        }

        /// <summary>
        /// The DraveFen User ID
        /// </summary>
        public string DraveFenUserID
        {
            // The public name DraveFenUserID maps to the field logtaguserid.
            set { logtaguserid = value; }
            get { return logtaguserid; }
        }

        /// <summary>
        /// Workstation on the local network.
        /// </summary>
        public string WorkStation
        {
            set { workstation = value; }
            get { return workstation; }
        }


        /// <summary>
        /// An abbreviated timezone description.
        /// </summary>
        public string TimeZoneName
        {
            set { timezonename = value; }
            get { return timezonename; }
        }

        /// <summary>
        /// Server name or IP address. 
        /// </summary>
        public string ServerName
        {
            set { servername = value; }
            get { return servername; }
        }
        #endregion
    }
}
