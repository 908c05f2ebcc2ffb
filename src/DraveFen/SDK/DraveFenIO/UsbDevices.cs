/*
 * Serializable, COM-visible data holders describe a sensor product, a byte buffer, daily alarm
 * summaries, an interface device and a user account. Each class keeps private fields behind plain
 * get/set properties, and its constructor sets defaults: zero, empty strings, NONE or UNDEFINED
 * enum members and empty lists. No setter checks a range or relates one field to another. The
 * summary types nest: TicDaySummary holds TicDayStats, which hold TicAlarmStats, and
 * TridDaySummary holds TridDayStats. UserAccount is the one class with a method besides its
 * constructor: ResetAccount returns it to its constructor state.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DraveFen.SDK.DraveFenIO
{
#region UsbProductSensor Class

	/// <summary>
	/// Holds one sensor's setup: limits, alert thresholds, alert delays, flags, units, calibration
	/// date and two user strings, plus a list of Statistics. Setters store values as given, so
	/// LowerLimit can end up above UpperLimit, or LowerAlert above UpperAlert, unless the code
	/// filling the object keeps that order.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public class ProductSensor
	{
		private SENSOR_TYPE devicetype;
		private ushort identifier;
		private short numdecimalpoints;
		/// <summary>
		/// The delays and their maxima are independent ushort values from 0 to 65535. Setting
		/// ConsecutiveAlertDelay to 500 while MaxConsecAlertDelay is 100 is stored unchanged, and
		/// the same holds for the non-consecutive pair.
		/// </summary>
		private ushort consecutivealertdelay;
		private ushort nonconsecutivealertdelay;
		private ushort maxconsecalertdelay;
		private ushort maxnonconsecalertdelay;
		private double upperlimit;
		private double lowerlimit;
		private double upperalert;
		private double loweralert;
		private SENSOR_FLAGS sensorflags;
		private SENSOR_SCALE measurementunits;
		/// <summary>
		/// MaxUserInfo and MaxUserScale are stored numbers that nothing here compares with the
		/// length of UserInfo or UserScale. A longer string is accepted by those setters.
		/// </summary>
		private ushort maxuserinfo;
		private ushort maxuserscale;
		private DateTime calibratedon;
		private double upperrated;
		private double lowerrated;
		private string userinfo;
		private string userscale;
		private ALARM_FLAGS alarmflags;
		private byte calinstallkey;

		/// <summary>
		/// Public field, not a property. The constructor starts it as an empty list, but any caller
		/// can replace it, including with null, and readers would then see that.
		/// </summary>
		public List <Statistics> Statistics;

		public ProductSensor()
		{
			this.devicetype = SENSOR_TYPE.UNDEFINED;
			this.identifier = 0x0;
			this.numdecimalpoints = 0;
			this.consecutivealertdelay = 0;
			this.nonconsecutivealertdelay = 0;
			this.maxconsecalertdelay = 0;
			this.maxnonconsecalertdelay = 0;
			this.upperlimit = 0;
			this.lowerlimit = 0;
			this.upperalert = 0;
			this.loweralert = 0;
			this.sensorflags = SENSOR_FLAGS.NONE;
			// Units default to USERDEFINED, while the other enums in this class start at NONE or
			// UNDEFINED.
			this.measurementunits = SENSOR_SCALE.USERDEFINED;
			this.maxuserinfo = 0;
			this.maxuserscale = 0;
			// A DateTime field cannot be null, so until CalibratedOn is set it reads back as
			// DateTime.MinValue. Callers testing for "no calibration" must compare against that
			// value.
			this.calibratedon = DateTime.MinValue;
			this.upperrated = 0;
			this.lowerrated = 0;
			// The strings start as empty, not null, so reads before any set return "". The setters
			// still accept null.
			this.userinfo = "";
			this.userscale = "";
			this.Statistics = new List <Statistics>();
			this.alarmflags = ALARM_FLAGS.NONE;
			this.calinstallkey = 0;
		}

		public SENSOR_TYPE DeviceType { get { return this.devicetype; } set { this.devicetype = value; } }
		public ushort Identifier { get { return this.identifier; } set { this.identifier = value; } }
		/// <summary>
		/// Reads and writes the same calinstallkey field as CalInstallKey further down. The names
		/// differ only in case, so a value set through either is returned by both.
		/// </summary>
		public byte Calinstallkey { get { return this.calinstallkey; } set { this.calinstallkey = value; } }
		public short NumDecimalPoints { get { return this.numdecimalpoints; } set { this.numdecimalpoints = value; } }
		public ushort ConsecutiveAlertDelay { get { return this.consecutivealertdelay; } set { this.consecutivealertdelay = value; } }
		public ushort NonConsecutiveAlertDelay { get { return this.nonconsecutivealertdelay; } set { this.nonconsecutivealertdelay = value; } }
		public ushort MaxConsecAlertDelay { get { return this.maxconsecalertdelay; } set { this.maxconsecalertdelay = value; } }
		public ushort MaxNonConsecAlertDelay { get { return this.maxnonconsecalertdelay; } set { this.maxnonconsecalertdelay = value; } }
		public double UpperLimit { get { return this.upperlimit; } set { this.upperlimit = value; } }
		public double LowerLimit { get { return this.lowerlimit; } set { this.lowerlimit = value; } }
		public double UpperAlert { get { return this.upperalert; } set { this.upperalert = value; } }
		public double LowerAlert { get { return this.loweralert; } set { this.loweralert = value; } }
		public SENSOR_FLAGS SensorFlags { get { return this.sensorflags; } set { this.sensorflags = value; } }
		public SENSOR_SCALE MeasurementUnits { get { return this.measurementunits; } set { this.measurementunits = value; } }
		public ushort MaxUserInfo { get { return this.maxuserinfo; } set { this.maxuserinfo = value; } }
		public ushort MaxUserScale { get { return this.maxuserscale; } set { this.maxuserscale = value; } }
		public DateTime CalibratedOn { get { return this.calibratedon; } set { this.calibratedon = value; } }
		public double UpperRated { get { return this.upperrated; } set { this.upperrated = value; } }
		public double LowerRated { get { return this.lowerrated; } set { this.lowerrated = value; } }
		public string UserInfo { get { return this.userinfo; } set { this.userinfo = value; } }
		public string UserScale { get { return this.userscale; } set { this.userscale = value; } }
		public ALARM_FLAGS AlarmFlags { get { return this.alarmflags; } set { this.alarmflags = value; } }
		public byte CalInstallKey { get { return this.calinstallkey; } set { this.calinstallkey = value; } }

	} //class ProductSensor
#endregion


#region SDKMemory Class

	/// <summary>
	/// Pairs a growable byte list with an allocated flag and a block count. The flag and count are
	/// plain settable values, and nothing here ties them to ByteData's length. Setting BlockCount
	/// to 8 leaves ByteData empty until bytes are added.
	/// </summary>
	[System.Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public class SDKMemory
	{
		private bool memoryallocated;
		private uint blockcount;
		/// <summary>
		/// Public field holding the bytes. It starts empty, and callers add to it or replace it
		/// directly.
		/// </summary>
		public List <Byte> ByteData;

		public SDKMemory()
		{
			this.memoryallocated = false;
			this.blockcount = 0;
			this.ByteData = new List <byte>();
		}

		public bool MemoryAllocated { get { return this.memoryallocated; } set { this.memoryallocated = value; } }
		public uint BlockCount { get { return this.blockcount; } set { this.blockcount = value; } }

	} //class SDKMemory
#endregion


#region TicAlarmSettings Class

	/// <summary>
	/// Describes one alarm: the threshold value, a delay count and a control flag. TicDaySummary
	/// keeps a list of these in AlarmSettings.
	/// </summary>
	[System.Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public class TicAlarmSettings
	{
		private double alarmthreshhold;
		private ushort alarmdelaycount;
		private ALARM_CONTROL_FLAG alarmcontrolflag;

		public TicAlarmSettings()
		{
		    alarmthreshhold = 0;
		    alarmdelaycount = 0;
            // A fresh setting points in the DIRECTION_LOWER direction with a zero threshold and
            // zero delay.
            alarmcontrolflag = ALARM_CONTROL_FLAG.DIRECTION_LOWER;
		} //ctor

		public double AlarmThreshHold { get { return this.alarmthreshhold; } set { this.alarmthreshhold = value; } }
		public ushort AlarmDelayCount { get { return this.alarmdelaycount; } set { this.alarmdelaycount = value; } }
		public ALARM_CONTROL_FLAG AlarmControlFlag { get { return this.alarmcontrolflag; } set { this.alarmcontrolflag = value; } }

	} //class TicAlarmSettings


#endregion


#region TicAlarmStats Class

	/// <summary>
	/// Two ushort counters for one alarm on one day. TicDayStats keeps them in its AlarmStats list.
	/// Values above 65535 cannot be stored, so a caller holding a wider count must cast it, which
	/// wraps it.
	/// </summary>
	[System.Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public class TicAlarmStats
	{
		private ushort alarmreadingscount;
		private ushort alarmtriggeredtime;

		public TicAlarmStats()
		{
		    alarmreadingscount = 0;
		    alarmtriggeredtime = 0;
		} //ctor

		public ushort AlarmReadingsCount { get { return this.alarmreadingscount; } set { this.alarmreadingscount = value; } }
		public ushort AlarmTriggeredTime { get { return this.alarmtriggeredtime; } set { this.alarmtriggeredtime = value; } }

	} //class TicAlarmStats
#endregion


#region TicDayStats Class

	/// <summary>
	/// One day's highest and lowest temperature with their reading attributes, plus a per-alarm
	/// list of TicAlarmStats.
	/// </summary>
	[System.Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public class TicDayStats
	{
		private double daymaxtemperature;
		private double daymintemperature;
        private READING_ATTRIBUTES attributes;

		public List <TicAlarmStats> AlarmStats;

		public TicDayStats()
		{
			this.daymaxtemperature = 0;
			this.daymintemperature = 0;
			this.attributes = READING_ATTRIBUTES.NONE;
			// The 4 is only the initial capacity. The list starts with Count 0, and Add still
			// works past four entries by growing it.
			this.AlarmStats = new List <TicAlarmStats>( 4 );
		} //ctor

		public double DayMaxTemperature { get { return this.daymaxtemperature; } set { this.daymaxtemperature = value; } }
		public double DayMinTemperature { get { return this.daymintemperature; } set { this.daymintemperature = value; } }
		public READING_ATTRIBUTES Attributes { get { return this.attributes; } set { this.attributes = value; } }

	} //class TicDayStats
#endregion

#region TicDaySummary Class

	/// <summary>
	/// Summary of daily records with two flag sets, a run time and the lists of day stats and alarm
	/// settings.
	/// </summary>
	[System.Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public class TicDaySummary
	{
        /// <summary>
        /// NumberDayStats is stored apart from DayStats.Count and is not updated when entries are
        /// added or removed. After three Adds it still reads 0 until it is set.
        /// </summary>
        private ushort numberdaystats;
        private TIC_DA_FLAGS1 ticdaflags1;
        private TIC_DA_FLAGS2 ticdaflags2;
        private ushort runtime;
        public List <TicDayStats> DayStats;
        public List <TicAlarmSettings> AlarmSettings;

		public TicDaySummary()
		{
            this.numberdaystats = 0;
			this.ticdaflags1 = TIC_DA_FLAGS1.NONE;
			this.ticdaflags2 = TIC_DA_FLAGS2.NONE;
			this.runtime = 0;
            // Capacities of 45 and 4 only presize the lists. Both start empty, and neither size is
            // a limit.
            this.DayStats = new List <TicDayStats>( 45 );
            this.AlarmSettings = new List <TicAlarmSettings>( 4 );
		} //ctor

        public ushort NumberDayStats { get { return this.numberdaystats; } set { this.numberdaystats = value; } }
		public TIC_DA_FLAGS1 TicDAFlags1 { get { return this.ticdaflags1; } set { this.ticdaflags1 = value; } }
		public TIC_DA_FLAGS2 TicDAFlags2 { get { return this.ticdaflags2; } set { this.ticdaflags2 = value; } }
		public ushort RunTime { get { return this.runtime; } set { this.runtime = value; } }

	} //TicDaySummary Class

	/// <summary>
	/// Holds one period's maximum and minimum temperature, each with its own reading attributes,
	/// plus triggered flags and durations for the upper and lower alerts.
	/// </summary>
	[System.Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public class TridDayStats
	{
		#region Variables and Constructor

		private double periodmaxtemp;
        private READING_ATTRIBUTES maxattributes;
		private double periodmintemp;
        private READING_ATTRIBUTES minattributes;
		/// <summary>
		/// Each triggered flag is set apart from its duration. A nonzero DurationAboveUpperAlert
		/// does not make UpperAlarmTriggered true by itself.
		/// </summary>
		private bool upperalarmtriggered;
		private ushort durationaboveupperalert;
		private bool loweralarmtriggered;
		private ushort durationbelowloweralert;

		public TridDayStats()
		{
			this.periodmaxtemp = 0;
			this.periodmintemp = 0;
            this.maxattributes = READING_ATTRIBUTES.NONE;
            this.minattributes = READING_ATTRIBUTES.NONE;
			this.durationaboveupperalert = 0;
			this.durationbelowloweralert = 0;
			this.upperalarmtriggered = false;
			this.loweralarmtriggered = false;
		} //ctor

		#endregion


		#region Public Properties

		public double PeriodMaxTemp { get { return this.periodmaxtemp; } set { this.periodmaxtemp = value; } }
		public double PeriodMinTemp { get { return this.periodmintemp; } set { this.periodmintemp = value; } }
        public READING_ATTRIBUTES MaxAttributes { get { return this.maxattributes; } set { this.maxattributes = value; } }
        public READING_ATTRIBUTES MinAttributes { get { return this.minattributes; } set { this.minattributes = value; } }
		public ushort DurationAboveUpperAlert { get { return this.durationaboveupperalert; } set { this.durationaboveupperalert = value; } }
		public ushort DurationBelowLowerAlert { get { return this.durationbelowloweralert; } set { this.durationbelowloweralert = value; } }
        public bool UpperAlarmTriggered { get { return this.upperalarmtriggered; } set { this.upperalarmtriggered = value; } }
        public bool LowerAlarmTriggered { get { return this.loweralarmtriggered; } set { this.loweralarmtriggered = value; } }

		#endregion

	} //class TridDayStats

	/// <summary>
	/// Container of TridDayStats with a separately stored count.
	/// </summary>
	[System.Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public class TridDaySummary
	{
		#region Variables and Constructor

        private ushort numberdaystats;
        public List <TridDayStats> DayStats;

		/// <summary>
		/// DayStats is presized to 30 but empty. NumberDayStats, like the one in TicDaySummary, is
		/// not linked to DayStats.Count.
		/// </summary>
		public TridDaySummary()
		{
			this.numberdaystats = 0;
            this.DayStats = new List <TridDayStats>( 30 );
		} //ctor

		#endregion


		#region Public Properties

		public ushort NumberDayStats { get { return this.numberdaystats; } set { this.numberdaystats = value; } }

		#endregion

	} //class TridDaySummary
#endregion


#region UsbInterfaceInfo Class

	/// <summary>
	/// Describes an interface device: its type, status flags, input voltage, a reserved value and
	/// four identifying strings that start empty.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public class InterfaceInfo
	{
        private INTERFACE_TYPE devicetype;
        private INTERFACE_STATUS statusflags;
        /// <summary>
        /// InputVoltage is kept as a raw ushort. Any scale or unit for it is applied outside this
        /// class.
        /// </summary>
        private ushort inputvoltage;
        private ushort reserved;
        private string productid;
        private string firmwareversion;
        private string serialnumber;
        private string batchid;

		public InterfaceInfo()
		{
			this.devicetype = INTERFACE_TYPE.UNDEFINED;
			this.statusflags = INTERFACE_STATUS.NONE;
			this.inputvoltage = 0;
			this.reserved = 0;
			this.productid = "";
			this.firmwareversion = "";
			this.serialnumber = "";
			this.batchid = "";
		} //ctor

		public INTERFACE_TYPE DeviceType { get { return this.devicetype; } set { this.devicetype = value; } }
		public INTERFACE_STATUS StatusFlags { get { return this.statusflags; } set { this.statusflags = value; } }
		public ushort InputVoltage { get { return this.inputvoltage; } set { this.inputvoltage = value; } }
		public ushort Reserved { get { return this.reserved; } set { this.reserved = value; } }
		public string ProductID { get { return this.productid; } set { this.productid = value; } }
		public string FirmwareVersion { get { return this.firmwareversion; } set { this.firmwareversion = value; } }
		public string SerialNumber { get { return this.serialnumber; } set { this.serialnumber = value; } }
		public string BatchID { get { return this.batchid; } set { this.batchid = value; } }


	} //class InterfaceInfo
#endregion


#region UsbUserAccount Class

	/// <summary>
	/// Holds one user account's settings, identity strings, authority flags and list of signatures.
	/// </summary>
	[Serializable]
	[System.Runtime.InteropServices.ComVisible( true )]
	public class UserAccount
	{
		/// <summary>
		/// SizeInBytes is a stored value, not computed from the strings or the signatures. Setting
		/// it has no effect on the other fields.
		/// </summary>
		private uint sizeinbytes;
		private ACCOUNT_FLAGS accountflags;
		private uint userid;
		private ushort minpasswordchars;
		private ushort minpassworddigits;
		private uint sessiontimeout;
        private string username;
        private string fullname;
        private string description;
        private string email;
        private string password;
        private string issuer;
        /// <summary>
        /// SignatureCharCount is separate from signatures and from the length of any entry in it.
        /// Neither is changed when the other is.
        /// </summary>
        private uint signaturecharcount;
		private AUTHORITY_FLAGS authorityflags;

		/// <summary>
		/// Public field, lower-case unlike the rest of the public members. ResetAccount clears this
		/// same list object, so the constructor must have created it first.
		/// </summary>
		public List <string> signatures;

		public UserAccount()
		{
			this.sizeinbytes = 0;
			this.accountflags = ACCOUNT_FLAGS.NONE;
			this.userid = 0;
			this.minpasswordchars = 0;
			this.minpassworddigits = 0;
			this.sessiontimeout = 0;
			this.signaturecharcount = 0;
			this.authorityflags = AUTHORITY_FLAGS.NONE;
			this.username = "";
			this.fullname = "";
			this.description = "";
			this.email = "";
			this.password = "";
			this.issuer = "";
            this.signatures = new List <string>();
		} //ctor

		/// <summary>
		/// Restores every field to the constructor's values, but empties the existing signatures
		/// list in place rather than creating a new one. Any other code holding that list sees it
		/// become empty too. It is internal, so it can only be called from inside this assembly.
		/// </summary>
		internal void ResetAccount()
		{
			this.sizeinbytes = 0;
			this.accountflags = ACCOUNT_FLAGS.NONE;
			this.userid = 0;
			this.minpasswordchars = 0;
			this.minpassworddigits = 0;
			this.sessiontimeout = 0;
			this.signaturecharcount = 0;
			this.authorityflags = AUTHORITY_FLAGS.NONE;
			this.username = "";
			this.fullname = "";
			this.description = "";
			this.email = "";
			this.password = "";
			this.issuer = "";
            this.signatures.Clear();
		} //ResetAccount

        public uint SizeInBytes { get { return this.sizeinbytes; } set { this.sizeinbytes = value; } }
        public ACCOUNT_FLAGS AccountFlags { get { return this.accountflags; } set { this.accountflags = value; } }
        public uint UserID { get { return this.userid; } set { this.userid = value; } }
        public ushort MinPasswordChars { get { return this.minpasswordchars; } set { this.minpasswordchars = value; } }
        public ushort MinPasswordDigits { get { return this.minpassworddigits; } set { this.minpassworddigits = value; } }
        public uint SessionTimeout { get { return this.sessiontimeout; } set { this.sessiontimeout = value; } }
        public uint SignatureCharCount { get { return this.signaturecharcount; } set { this.signaturecharcount = value; } }
        public AUTHORITY_FLAGS AuthorityFlags { get { return this.authorityflags; } set { this.authorityflags = value; } }
        public string UserName { get { return this.username; } set { this.username = value; } }
        public string FullName { get { return this.fullname; } set { this.fullname = value; } }
        public string Description { get { return this.description; } set { this.description = value; } }
        public string Email { get { return this.email; } set { this.email = value; } }
        public string Password { get { return this.password; } set { this.password = value; } }
        public string Issuer { get { return this.issuer; } set { this.issuer = value; } }

    } //class UserAccount

#endregion
} //namespace
