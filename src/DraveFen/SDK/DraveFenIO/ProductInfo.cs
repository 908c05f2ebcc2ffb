namespace DraveFen.SDK.DraveFenIO
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Information describing the device and recording.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class ProductInfo
    {
        private DEVICE_TYPE devicetype;
        private DEVICE_FLAGS deviceflags;
        private UInt16 battery;
        private UInt16 batteryvoltage;
        private Int32 clockoffset;
        private Int32 timezone;
        private START_METHOD startmethod;
        private START_METHOD startmethodsupported;
        private uint numberofstarts;
        private uint maxstartsconfig;
        private int startsremaining;
        private uint startdelay;
        private uint loginterval;
        private uint minloginterval;
        private uint maxloginterval;
        private uint maxreadings;
        private uint maxrecorddelay;
        private DateTime nextstart;
        private DateTime finish;
        private UInt16 maxchannelinfo;
        private UInt16 maxpassword;
        private UInt16 maxuserid;
        private UInt16 channelid;
        private string channelinfo;
        private string password;
        private string productid;
        private string serialnumber;
        private string userinfo;
        private string version;
        private uint codepage;
        private UInt16 maxnumbersensors;
        private UInt16 numsensorstructs;
        private DateTime firstreading;
        private DateTime recordstart;
        private DateTime lastreading;
        private READING_FLAGS readingsflag;
        private uint numreadingsconfig;
        private uint numprestartreadings;
        private uint numstartedreadings;
        private uint numofreadings;
        private uint numreadingstructs;
        private DateTime downloaded;
        private Int32 downloadedtimezone;
        private uint durationlimit;
        private uint maxdurationlimit;
        private uint maxstartdelay;
        private Int32 daysremainlife;
        private DACONTROL_FLAGS dacontrol;
        private EXTRA_FLAGS extraflags;
        private Int32 displayclockoffset;
        private DEVICE_TYPE devicemodel;
        private UInt16 profilenumber;
        private LCONTROL lcontrol;
        private byte dayalarmcontrol;
        private byte dayalarmhour;
        private byte dayalarmminute;


        /// <summary>
        /// Information describing PDF Report settings if available.
        /// </summary>
        public PDFInfo PDFInfo;
        /// <summary>
        /// Network information about the device if available.
        /// </summary>
        public NetworkInfo NetworkInfo;
        /// <summary>
        /// Ordered array of sensors supported by the device.
        /// </summary>
        public List<ProductSensor> Sensors;
        /// <summary>
        /// Ordered array of sensor readings.
        /// </summary>
        public List<SensorReading> Readings;
        /// <summary>
        /// Ordered list of PRIMARY sensor alert controls (if applicable).
        /// </summary>
        public ALERT_CONTROL[] AlertControl;
        /// <summary>
        /// Ordered list of PRIMARY sensor alert delays (if applicable).
        /// </summary>
        public UInt16[] AlertDelay;
        /// <summary>
        /// Ordered list of PRIMARY sensor alert thresholds (if applicable).
        /// </summary>
        public double[] AlertThreshold;
        /// <summary>
        /// Bitmap for 2 LCD custom characters.
        /// </summary>
        public byte[] LCDCustomChars;
        /// <summary>
        /// Ordered list of SECONDARY sensor alert controls (if applicable). Only available on dual firmware devices.
        /// </summary>
        public ALERT_CONTROL[] AlertControl2;
        /// <summary>
        /// Ordered list of SECONDARY sensor alert delays (if applicable). Only available on dual firmware devices.
        /// </summary>
        public UInt16[] AlertDelay2;
        /// <summary>
        /// Ordered list of sSECONDARY ensor alert thresholds (if applicable).  Only available on dual firmware devices.
        /// </summary>
        public double[] AlertThreshold2;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ProductInfo()
		{
            // Enum fields start as UNDEFINED or NONE, counts as zero, and dates as
            // DateTime.MinValue, which stands for "not set".
            devicetype = DEVICE_TYPE.UNDEFINED;
            deviceflags = DEVICE_FLAGS.NONE;
            battery = 0;
            batteryvoltage = 0;
            clockoffset = 0;
            timezone = 0;
            startmethod = START_METHOD.UNDEFINED;
            startmethodsupported = START_METHOD.UNDEFINED;
            numberofstarts = 0;
            maxstartsconfig = 0;
            startsremaining = 0;
            startdelay = 0;
            loginterval = 0;
            minloginterval = 0;
            maxloginterval = 0;
            maxreadings = 0;
            maxrecorddelay = 0;
            nextstart = DateTime.MinValue;
            finish = DateTime.MinValue;
            maxchannelinfo = 0;
            maxpassword = 0;
            maxuserid = 0;
            channelid = 0;

            maxnumbersensors = 0;
            numsensorstructs = 0;
            firstreading = DateTime.MinValue;
            recordstart = DateTime.MinValue;
            lastreading = DateTime.MinValue;
            readingsflag = READING_FLAGS.NONE;
            numreadingsconfig = 0;
            numprestartreadings = 0;
            numstartedreadings = 0;
            numofreadings = 0;
            numreadingstructs = 0;
            downloaded = DateTime.MinValue;
            downloadedtimezone = 0;
            durationlimit = 0;
            maxdurationlimit = 0;
            maxstartdelay = 0;
            // -1 is the starting value, unlike the zero used for every other count, so callers can
            // tell it apart from zero days left.
            daysremainlife = -1;
            // The literal 0 is allowed for any enum, even one with no member named zero.
            dacontrol = 0;
            extraflags = EXTRA_FLAGS.NONE;
            displayclockoffset = 0;
           

            // Strings start empty rather than null, so callers can read Length without a null
            // check.
            password = "";
            productid = "";
            serialnumber = "";
            userinfo = "";
            version = "";
            channelinfo = "";
            codepage = 0;

            devicemodel = DEVICE_TYPE.UNDEFINED;
            profilenumber = 0;
            lcontrol = LCONTROL.NONE;

            // Six slots each for the primary sensor alert control, delay and threshold; the three
            // arrays are indexed in parallel.
            AlertControl = new ALERT_CONTROL[6];
            AlertDelay = new UInt16[6];
            AlertThreshold = new double[6];
            // The secondary alert arrays start empty; they are only given six slots by
            // EnableDualSensors.
            AlertControl2 = new ALERT_CONTROL[0];
            AlertDelay2 = new UInt16[0];
            AlertThreshold2 = new double[0];
            // Two bytes for the custom LCD character bitmap.
            LCDCustomChars = new byte[2];
            Sensors = new List<ProductSensor>();
            Readings = new List<SensorReading>();
            // PDFInfo and NetworkInfo stay null unless the device supplies them, so check for null
            // before use.
            PDFInfo = null;
            NetworkInfo = null;

        }

        
        /// <summary>
        /// Enables dual sensor mode.
        /// </summary>
        public void EnableDualSensors()
        {
            // Replaces the secondary arrays with new zeroed ones, so any values set earlier are
            // lost; it sizes them to match the six primary slots.
            this.AlertControl2 = new ALERT_CONTROL[6];
            this.AlertDelay2 = new UInt16[6];
            this.AlertThreshold2 = new double[6];

        }

        /// <summary>
        /// Product Family which device belongs to.
        /// </summary>
        public DEVICE_TYPE DeviceType
        {
            set { devicetype = value; }
            get { return devicetype; }
        }


        /// <summary>
        /// Various flags describing the state of the device.
        /// </summary>
        public DEVICE_FLAGS DeviceFlags
        {
            set { deviceflags = value; }
            get { return deviceflags; }
        }

        /// <summary>
        /// Battery level of the device from 0-2000+.
        /// </summary>
        public UInt16 Battery
        {
            // Summary gives a range of 0 to 2000 and above; it is not clamped.
            set { battery = value; }
            get { return battery; }
        }

        /// <summary>
        /// Battery Voltage
        /// </summary>
        public UInt16 BatteryVoltage
        {
            set { batteryvoltage = value; }
            get { return batteryvoltage; }
        }

        /// <summary>
        /// Describes the relationship between the logger's clock (RTC), and the clock on the PC. 
        /// </summary>
        public Int32 ClockOffset
        {
            // Combined with DisplayClockOffset for the final adjustment of device time.
            set { clockoffset = value; }
            get { return clockoffset; }
        }

        /// <summary>
        /// Timezone bias since last download in minutes.
        /// </summary>
        public Int32 TimeZone
        {
            set { timezone = value; }
            get { return timezone; }
        }



        /// <summary>
        /// Method the device was/is supposed to be started.
        /// </summary>
        public START_METHOD StartMethod
        {
            set { startmethod = value; }
            get { return startmethod; }
        }

        /// <summary>
        /// Start methods supported by the hardware.
        /// </summary>
        public START_METHOD StartMethodSupported
        {
            set { startmethodsupported = value; }
            get { return startmethodsupported; }
        }

        /// <summary>
        /// Running count of how many time the device has been started.
        /// </summary>
        public uint NumberOfStarts
        {
            set { numberofstarts = value; }
            get { return numberofstarts; }
        }

        /// <summary>
        /// Number value from the mission configuration for maximum number of starts.
        /// </summary>
        public uint MaxStartsConfig
        {
            set { maxstartsconfig = value; }
            get { return maxstartsconfig; }
        }

        /// <summary>
        /// Number of starts remaining
        /// </summary>
        public Int32 StartsRemaining
        {
            // Signed, unlike the uint start counts, so a negative value can be stored.
            set { startsremaining = value; }
            get { return startsremaining; }
        }


        /// <summary>
        /// Delay time from start to the beginning of recording.
        /// </summary>
        public uint StartDelay
        {
            set { startdelay = value; }
            get { return startdelay; }
        }

        /// <summary>
        /// Recording interval in seconds.
        /// </summary>
        public uint LogInterval
        {
            // In seconds; it should lie between MinLogInterval and MaxLogInterval, though this
            // setter does not check that.
            set { loginterval = value; }
            get { return loginterval; }
        }

        /// <summary>
        /// Minimum supported recording interval in seconds.
        /// </summary>
        public uint MinLogInterval
        {
            set { minloginterval = value; }
            get { return minloginterval; }
        }

        /// <summary>
        /// Maximum supported recording interval in seconds.
        /// </summary>
        public uint MaxLogInterval
        {
            set { maxloginterval = value; }
            get { return maxloginterval; }
        }

        /// <summary>
        /// Max number of readings supported by the device.
        /// </summary>
        public uint MaxReadings
        {
            set { maxreadings = value; }
            get { return maxreadings; }
        }



        /// <summary>
        /// Maximum duration the device has to record the first reading after being started. If this expires the device stops recording.
        /// </summary>
        public uint MaxRecordDelay
        {
            set { maxrecorddelay = value; }
            get { return maxrecorddelay; }
        }

        /// <summary>
        /// Scheduled start time in unadjusted device time.
        /// </summary>
        public DateTime NextStart
        {
            // This is device time before any clock-offset adjustment; add the offset before
            // comparing it with PC time.
            set { nextstart = value; }
            get { return nextstart; }
        }

        /// <summary>
        /// Recording finish unadjusted device time.
        /// </summary>
        public DateTime Finish
        {
            set { finish = value; }
            get { return finish; }
        }

        /// <summary>
        /// Max channel info string length supported for this device.
        /// </summary>
        public UInt16 MaxChannelInfo
        {
            set { maxchannelinfo = value; }
            get { return maxchannelinfo; }
        }

        /// <summary>
        /// Max password string length supported for this device.
        /// </summary>
        public UInt16 MaxPassword
        {
            set { maxpassword = value; }
            get { return maxpassword; }
        }

        /// <summary>
        /// Max user info string length supported for this device.
        /// </summary>
        public UInt16 MaxUserInfo
        {
            // The public name MaxUserInfo maps to the field maxuserid.
            set { maxuserid = value; }
            get { return maxuserid; }
        }

        /// <summary>
        /// Device ID used to group the device into a logical group.
        /// </summary>
        public UInt16 ChannelID
        {
            set { channelid = value; }
            get { return channelid; }
        }

        /// <summary>
        /// User specified channel information.
        /// </summary>
        public string ChannelInfo
        {
            // Its length should stay within MaxChannelInfo; the setter does not enforce this.
            set { channelinfo = value; }
            get { return channelinfo; }
        }

        /// <summary>
        /// Password configured on the device.
        /// </summary>
        public string Password
        {
            // Held as plain text, with its length limited only by the device's MaxPassword.
            set { password = value; }
            get { return password; }
        }

        /// <summary>
        /// Product ID of the device.
        /// </summary>
        public string ProductID
        {
            set { productid = value; }
            get { return productid; }
        }


        /// <summary>
        /// Serial number of the device.
        /// </summary>
        public string SerialNumber
        {
            set { serialnumber = value; }
            get { return serialnumber; }
        }

        /// <summary>
        /// User info specified for the device.
        /// </summary>
        public string UserInfo
        {
            set { userinfo = value; }
            get { return userinfo; }
        }

        /// <summary>
        /// Firmware version string for the device.
        /// </summary>
        public string Version
        {
            set { version = value; }
            get { return version; }
        }



        /// <summary>
        /// Max number of sensors supported by this device.
        /// </summary>
        public UInt16 MaxNumberSensors
        {
            set { maxnumbersensors = value; }
            get { return maxnumbersensors; }
        }

        /// <summary>
        /// Number of sensors in the sensor array.
        /// </summary>
        public UInt16 NumSensorStructs
        {
            // A count of entries in Sensors that is set on its own, not taken from the list.
            set { numsensorstructs = value; }
            get { return numsensorstructs; }
        }

        /// <summary>
        ///  The unadjusted device time for the first reading.
        /// </summary>
        public DateTime FirstReading
        {
            set { firstreading = value; }
            get { return firstreading; }
        }

        /// <summary>
        /// The unadjusted device time for the start of recording.
        /// </summary>
        public DateTime RecordStart
        {
            set { recordstart = value; }
            get { return recordstart; }
        }

        /// <summary>
        /// The unadjusted device time for the last reading.
        /// </summary>
        public DateTime LastReading
        {
            set { lastreading = value; }
            get { return lastreading; }
        }


        /// <summary>
        /// Flags describing the reading state.
        /// </summary>
        public READING_FLAGS ReadingsFlag
        {
            set { readingsflag = value; }
            get { return readingsflag; }
        }

        /// <summary>
        /// Number of reading specfied by the config.
        /// </summary>
        public uint NumReadingsConfig
        {
            set { numreadingsconfig = value; }
            get { return numreadingsconfig; }
        }

        /// <summary>
        /// Number of pre-start readings taken.
        /// </summary>
        public uint NumPrestartReadings
        {
            set { numprestartreadings = value; }
            get { return numprestartreadings; }
        }

        /// <summary>
        /// Number of readings taken between start and stop.
        /// </summary>
        public uint NumStartedReadings
        {
            set { numstartedreadings = value; }
            get { return numstartedreadings; }
        }

        /// <summary>
        /// Total number of readings.
        /// </summary>
        public uint NumOfReadings
        {
            set { numofreadings = value; }
            get { return numofreadings; }
        }

        /// <summary>
        /// Number of reading structs actually read.
        /// </summary>
        public uint NumReadingStructs
        {
            // May be lower than NumOfReadings when not every reading was read; compare it against
            // Readings.Count.
            set { numreadingstructs = value; }
            get { return numreadingstructs; }
        }

        /// <summary>
        /// Last downloaded time in UTC.
        /// </summary>
        public DateTime Downloaded
        {
            // In UTC; pair it with DownloadedTimeZone, in minutes, to get local time.
            set { downloaded = value; }
            get { return downloaded; }
        }

        /// <summary>
        /// Timezone bias at the most recent downloaded in minutes.
        /// </summary>
        public Int32 DownloadedTimeZone
        {
            set { downloadedtimezone = value; }
            get { return downloadedtimezone; }
        }

        /// <summary>
        /// Seconds to record before shutting off, otherwise it's recording infinate seconds.
        /// </summary>
        public uint DurationLimit
        {
            // Per the summary, a value that sets no limit means recording never ends; otherwise
            // the value is a number of seconds.
            set { durationlimit = value; }
            get { return durationlimit; }
        }

        /// <summary>
        /// Device Max allowed Duration Limit.
        /// </summary>
        public uint MaxDurationLimit
        {
            set { maxdurationlimit = value; }
            get { return maxdurationlimit; }
        }

        /// <summary>
        /// Maximum supported configured start delay .
        /// </summary>
        public uint MaxStartDelay
        {
            set { maxstartdelay = value; }
            get { return maxstartdelay; }
        }

        /// <summary>
        /// Life remaining in days.
        /// </summary>
        public Int32 DaysRemainLife
        {
            set { daysremainlife = value; }
            get { return daysremainlife; }
        }

        /// <summary>
        /// Various controls.
        /// </summary>
        public DACONTROL_FLAGS DAControl
        {
            set { dacontrol = value; }
            get { return dacontrol; }
        }

        /// <summary>
        /// Extra flags communicated to the PC.
        /// </summary>
        public EXTRA_FLAGS ExtraFlags
        {
            set { extraflags = value; }
            get { return extraflags; }
        }

        /// <summary>
        /// Clock offset time (microseconds) recorded during the last readings screen update.
        /// Used to better measure the stated time. Added to ClockOffset value for
        /// final adjustment.
        /// </summary>
        public Int32 DisplayClockOffset
        {
            // In microseconds, whereas the unit of ClockOffset is not stated here; convert both to
            // one unit before adding them.
            set { displayclockoffset = value; }
            get { return displayclockoffset; }
        }


        /// <summary>
        /// Code page from fwdesc.txt
        /// </summary>
        public uint CodePage
        {
            set { codepage = value; }
            get { return codepage; }
        }

        /// <summary>
        /// Device Type or Model of the Device.
        /// </summary>
        public DEVICE_TYPE DeviceModel
        {
            set { devicemodel = value; }
            get { return devicemodel; }
        }

        /// <summary>
        /// The firmware profile number - counter used only when the firmware is compiled.
        /// </summary>
        public UInt16 ProfileNumber
        {
            // This number changes only when the firmware is compiled, not at run time.
            set { profilenumber = value; }
            get { return profilenumber; }
        }


        /// <summary>
        /// LCD display controls.
        /// </summary>
        public LCONTROL LControl
        {
            set { lcontrol = value; }
            get { return lcontrol; }
        }



        /// <summary>
        /// Requested Day alarm control
        /// </summary>
        public byte DayAlarmControl
        {
            // The day alarm fields are never set in the constructor, so they keep the default
            // value 0.
            set { dayalarmcontrol = value; }
            get { return dayalarmcontrol; }
        }

        /// <summary>
        /// Requested Day Alarm Hour
        /// </summary>
        public byte DayAlarmHour
        {
            set { dayalarmhour = value; }
            get { return dayalarmhour; }
        }


        /// <summary>
        /// Requested day alarm minute
        /// </summary>
        public byte DayAlarmMinute
        {
            set { dayalarmminute = value; }
            get { return dayalarmminute; }
        }
    }
}
