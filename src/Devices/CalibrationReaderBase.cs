/*
 * Stores the settings, status values and working buffers of a device reader built on DeviceBase,
 * and has no logic of its own. Most values sit in private fields that are reached only through
 * internal properties. Each getter returns its field, and each setter overwrites it with no check,
 * conversion or notification. The rest of the state is held in internal and protected fields that
 * code in the assembly or in derived classes reads and writes directly: day summaries, memory
 * objects, byte buffers, calibration sets, progress counters and flags. No call order is enforced,
 * so reading any value before it is written yields that type's default.
 */
using System.Collections.Generic;
namespace Devices
{
    abstract partial class CalibrationReaderBase:DeviceBase
    {
        /// <summary>
        /// None of the fields has an initializer, so each starts at its C# default. Numbers start
        /// at zero, bools at false, enums at their zero value, dates at DateTime.MinValue and the
        /// interval at TimeSpan.Zero. The string, arrays and lists start as null.
        /// </summary>
        private ConnectionMode memorySource;
        private uint memorySize;
        private uint ltaTimeoutActive;
        private uint ltaTimeoutStatic;
        /// <summary>
        /// Signed, unlike most of the counts and sizes here, so this offset can hold a negative
        /// value. The same holds for downloadClockOffset, loggerOffset and timeOffsetSeconds.
        /// </summary>
        private int displayClockOffset;
        private bool getDataForceDownload;
        private uint logSize;
        private uint logBufferSize;
        private bool sleepStart;
        /// <summary>
        /// passwordLength and passwordBytes are separate ushort fields, as are userInfoLength and
        /// userInfoBytes. Nothing here keeps either pair in step, so setting one leaves the other
        /// unchanged.
        /// </summary>
        private ushort passwordLength;
        private ushort userInfoLength;
        private bool battCapLossCalculated;
        private byte formatVersion;
        private bool stoppedLogging;
        private System.TimeSpan sleepInterval;
        private ushort fileVersion;
        private System.DateTime downloaded;
        private int downloadClockOffset;
        private StatusFlags ltStatus;
        private DeviceFlags2 alertStatus;
        private ControlFlags alertControl;
        private AccessFlags uStatus;
        private DraveFen.SDK.DraveFenIO.LCONTROL lControl;
        private DraveFen.SDK.DraveFenIO.DATA_FLAGS dataFlags;
        private uint minLogInterval;
        private uint maxLogInterval;
        private uint maxRecordDelay;
        private ushort passwordBytes;
        private ushort userInfoBytes;
        private ushort channelInfoBytes;
        private DraveFen.SDK.DraveFenIO.TEMP_LIMITS lowerTempLimit;
        private DraveFen.SDK.DraveFenIO.TEMP_LIMITS upperTempLimit;
        private System.DateTime productTimeStart;
        private System.DateTime pcCurrentDate;
        private System.DateTime loggerDate;
        private int loggerOffset;
        private bool reCalibrated;
        private byte calInstallKey;
        private byte calVersion;
        private System.DateTime displayTime;
        private bool fromFile;
        private uint maxBuffer;
        private FlowControl chipType;
        private System.DateTime regRetrievalTime;
        private DraveFen.SDK.DraveFenIO.DEVICE_TYPE deviceModel;
        private ushort blockByteSize;
        private bool readRepeat;
        private ushort ticProfile;
        private ushort productID;
        private DraveFen.SDK.DraveFenIO.SENSOR_SCALE selectedScale;
        private FrameFlags controlFlags;
        /// <summary>
        /// The property hands out and stores the same string reference. The setter accepts null or
        /// an empty string without complaint.
        /// </summary>
        private string serialNumber;
        private bool fixCalibration;
        private int usricRawHigh;
        private int usricRawLow;
        /// <summary>
        /// The setter stores the caller's array itself rather than a copy. Later changes made
        /// through the caller's reference therefore show up through the getter, and the getter lets
        /// callers change elements in place.
        /// </summary>
        private int[] usricRawAlerts;
        private int[] usricRawAlerts2;
        private LineState minMaxControl;
        /// <summary>
        /// daySummary and DaySummary differ only in letter case and have different types. C# treats
        /// them as two unrelated fields, so getting the case wrong reads or writes the other one.
        /// </summary>
        internal DraveFen.SDK.DraveFenIO.TridDaySummary daySummary;
        internal DraveFen.SDK.DraveFenIO.TicDaySummary DaySummary;
        internal DraveFen.SDK.DraveFenIO.IsoTagDaySummary Idsdaystat;
        /// <summary>
        /// Internal fields have no property in front of them, so any code in the assembly can
        /// replace them directly.
        /// </summary>
        internal DraveFen.SDK.DraveFenIO.SDKMemory PrimaryMemory;
        internal DraveFen.SDK.DraveFenIO.SDKMemory SecondaryMemory;
        /// <summary>
        /// HeaderBytes and CalibrationBytes are array references with no initializer, so each is
        /// null until something assigns it.
        /// </summary>
        internal byte[] HeaderBytes;
        /// <summary>
        /// None of these four byte lists has an initializer, so each is null until assigned.
        /// Calling Add on one before it is created throws NullReferenceException.
        /// </summary>
        internal System.Collections.Generic.List<byte> DataBuffer;
        internal System.Collections.Generic.List<byte> RawData;
        internal System.Collections.Generic.List<byte> PendingData;
        internal System.Collections.Generic.List<byte> ExtendedRawData;
        /// <summary>
        /// Also null until assigned, so code must create the list before adding calibration sets to
        /// it.
        /// </summary>
        internal System.Collections.Generic.List<CalibrationBase> CalibrationSets;
        /// <summary>
        /// Derived classes can read and write these protected fields directly. Like the properties,
        /// they carry no checks.
        /// </summary>
        protected bool LoggingEnabled;
        protected bool dataReady;
        /// <summary>
        /// The pointer and count fields are uint, so they cannot go negative. In an unchecked
        /// context, subtracting a larger value from a smaller one wraps around; for example, 3
        /// minus 5 gives 4294967294.
        /// </summary>
        protected uint WritePointer;
        protected uint ReadingsTotal;
        protected uint EndIndex;
        protected uint ReadingsWritten;
        protected uint StartPointer;
        /// <summary>
        /// A signed int, so the offset in seconds can be negative.
        /// </summary>
        protected int timeOffsetSeconds;
        /// <summary>
        /// Holds DateTime.MinValue until assigned. Its Kind is whatever the assigning code
        /// supplies.
        /// </summary>
        protected System.DateTime BaseDate;
        protected bool IsCalibrated;
        protected bool IsConfigured;
        protected bool CalibrationPending;
        protected ModemState ModemStatus;
        protected byte[] CalibrationBytes;
            /// <summary>
            /// This property sets the pattern for every property below. The getter returns the
            /// backing field, and the setter stores value unchanged; the setter's return statement
            /// only ends it.
            /// </summary>
            internal ConnectionMode MemorySource
            {
                get
                {
                    return memorySource;
                }
                set
                {
                    memorySource=value;
                    return;
                }
            }
            /// <summary>
            /// Accepts any uint from 0 to 4294967295. Nothing here checks it against LogSize,
            /// LogBufferSize or MaxBuffer.
            /// </summary>
            internal uint MemorySize
            {
                get
                {
                    return memorySize;
                }
                set
                {
                    memorySize=value;
                    return;
                }
            }
            /// <summary>
            /// LTATimeoutActive and LTATimeoutStatic are independent fields, so setting one never
            /// changes the other.
            /// </summary>
            internal uint LTATimeoutActive
            {
                get
                {
                    return ltaTimeoutActive;
                }
                set
                {
                    ltaTimeoutActive=value;
                    return;
                }
            }
            internal uint LTATimeoutStatic
            {
                get
                {
                    return ltaTimeoutStatic;
                }
                set
                {
                    ltaTimeoutStatic=value;
                    return;
                }
            }
            /// <summary>
            /// Kept apart from DownloadClockOffset and LoggerOffset; changing one offset does not
            /// adjust the others.
            /// </summary>
            internal int DisplayClockOffset
            {
                get
                {
                    return displayClockOffset;
                }
                set
                {
                    displayClockOffset=value;
                    return;
                }
            }
            /// <summary>
            /// Reads false until something sets it.
            /// </summary>
            internal bool GetDataForceDownload
            {
                get
                {
                    return getDataForceDownload;
                }
                set
                {
                    getDataForceDownload=value;
                    return;
                }
            }
            /// <summary>
            /// LogSize and LogBufferSize are independent uints. Nothing here checks one against the
            /// other, so a buffer size larger than the log size is stored as given.
            /// </summary>
            internal uint LogSize
            {
                get
                {
                    return logSize;
                }
                set
                {
                    logSize=value;
                    return;
                }
            }
            internal uint LogBufferSize
            {
                get
                {
                    return logBufferSize;
                }
                set
                {
                    logBufferSize=value;
                    return;
                }
            }
            /// <summary>
            /// Separate from SleepInterval. Setting this flag does not give the interval a value,
            /// and the interval stays TimeSpan.Zero until it is assigned.
            /// </summary>
            internal bool SleepStart
            {
                get
                {
                    return sleepStart;
                }
                set
                {
                    sleepStart=value;
                    return;
                }
            }
            /// <summary>
            /// Being a ushort, the stored length can be at most 65535.
            /// </summary>
            internal ushort PasswordLength
            {
                get
                {
                    return passwordLength;
                }
                set
                {
                    passwordLength=value;
                    return;
                }
            }
            internal ushort UserInfoLength
            {
                get
                {
                    return userInfoLength;
                }
                set
                {
                    userInfoLength=value;
                    return;
                }
            }
            /// <summary>
            /// Reads false until something sets it; no calculation happens in this property.
            /// </summary>
            internal bool BattCapLossCalculated
            {
                get
                {
                    return battCapLossCalculated;
                }
                set
                {
                    battCapLossCalculated=value;
                    return;
                }
            }
            /// <summary>
            /// FormatVersion is a byte (0 to 255) and FileVersion is a ushort (0 to 65535). They
            /// are stored separately, and neither is derived from the other.
            /// </summary>
            internal byte FormatVersion
            {
                get
                {
                    return formatVersion;
                }
                set
                {
                    formatVersion=value;
                    return;
                }
            }
            internal bool StoppedLogging
            {
                get
                {
                    return stoppedLogging;
                }
                set
                {
                    stoppedLogging=value;
                    return;
                }
            }
            /// <summary>
            /// A TimeSpan can be negative or zero, and the setter accepts either.
            /// </summary>
            internal System.TimeSpan SleepInterval
            {
                get
                {
                    return sleepInterval;
                }
                set
                {
                    sleepInterval=value;
                    return;
                }
            }
            internal ushort FileVersion
            {
                get
                {
                    return fileVersion;
                }
                set
                {
                    fileVersion=value;
                    return;
                }
            }
            /// <summary>
            /// The setter keeps the DateTime exactly as given, Kind included. It does no conversion
            /// between local time and UTC.
            /// </summary>
            internal System.DateTime Downloaded
            {
                get
                {
                    return downloaded;
                }
                set
                {
                    downloaded=value;
                    return;
                }
            }
            internal int DownloadClockOffset
            {
                get
                {
                    return downloadClockOffset;
                }
                set
                {
                    downloadClockOffset=value;
                    return;
                }
            }
            /// <summary>
            /// An enum field can hold combined flags or values that have no named member, and the
            /// setter stores any of them without a check. The same applies to AlertStatus,
            /// AlertControl and UStatus.
            /// </summary>
            internal StatusFlags LTStatus
            {
                get
                {
                    return ltStatus;
                }
                set
                {
                    ltStatus=value;
                    return;
                }
            }
            internal DeviceFlags2 AlertStatus
            {
                get
                {
                    return alertStatus;
                }
                set
                {
                    alertStatus=value;
                    return;
                }
            }
            internal ControlFlags AlertControl
            {
                get
                {
                    return alertControl;
                }
                set
                {
                    alertControl=value;
                    return;
                }
            }
            internal AccessFlags UStatus
            {
                get
                {
                    return uStatus;
                }
                set
                {
                    uStatus=value;
                    return;
                }
            }
            /// <summary>
            /// Stored and returned as assigned, like the other properties. LControl and DataFlags
            /// have no link to the flag properties above.
            /// </summary>
            internal DraveFen.SDK.DraveFenIO.LCONTROL LControl
            {
                get
                {
                    return lControl;
                }
                set
                {
                    lControl=value;
                    return;
                }
            }
            internal DraveFen.SDK.DraveFenIO.DATA_FLAGS DataFlags
            {
                get
                {
                    return dataFlags;
                }
                set
                {
                    dataFlags=value;
                    return;
                }
            }
            /// <summary>
            /// MinLogInterval and MaxLogInterval are set independently. Nothing here checks that
            /// the minimum is no greater than the maximum, so 600 and 60 would both be stored as
            /// given.
            /// </summary>
            internal uint MinLogInterval
            {
                get
                {
                    return minLogInterval;
                }
                set
                {
                    minLogInterval=value;
                    return;
                }
            }
            internal uint MaxLogInterval
            {
                get
                {
                    return maxLogInterval;
                }
                set
                {
                    maxLogInterval=value;
                    return;
                }
            }
            /// <summary>
            /// An unsigned value that reads zero until it is set.
            /// </summary>
            internal uint MaxRecordDelay
            {
                get
                {
                    return maxRecordDelay;
                }
                set
                {
                    maxRecordDelay=value;
                    return;
                }
            }
            internal ushort PasswordBytes
            {
                get
                {
                    return passwordBytes;
                }
                set
                {
                    passwordBytes=value;
                    return;
                }
            }
            internal ushort UserInfoBytes
            {
                get
                {
                    return userInfoBytes;
                }
                set
                {
                    userInfoBytes=value;
                    return;
                }
            }
            /// <summary>
            /// A ushort like PasswordBytes and UserInfoBytes, so it is capped at 65535. No total of
            /// the three is kept.
            /// </summary>
            internal ushort ChannelInfoBytes
            {
                get
                {
                    return channelInfoBytes;
                }
                set
                {
                    channelInfoBytes=value;
                    return;
                }
            }
            /// <summary>
            /// LowerTempLimit and UpperTempLimit are stored independently. Nothing here checks that
            /// the lower limit lies below the upper one.
            /// </summary>
            internal DraveFen.SDK.DraveFenIO.TEMP_LIMITS LowerTempLimit
            {
                get
                {
                    return lowerTempLimit;
                }
                set
                {
                    lowerTempLimit=value;
                    return;
                }
            }
            internal DraveFen.SDK.DraveFenIO.TEMP_LIMITS UpperTempLimit
            {
                get
                {
                    return upperTempLimit;
                }
                set
                {
                    upperTempLimit=value;
                    return;
                }
            }
            /// <summary>
            /// ProductTimeStart, PCCurrentDate and LoggerDate each hold DateTime.MinValue until
            /// assigned. Each keeps the Kind it was given.
            /// </summary>
            internal System.DateTime ProductTimeStart
            {
                get
                {
                    return productTimeStart;
                }
                set
                {
                    productTimeStart=value;
                    return;
                }
            }
            internal System.DateTime PCCurrentDate
            {
                get
                {
                    return pcCurrentDate;
                }
                set
                {
                    pcCurrentDate=value;
                    return;
                }
            }
            internal System.DateTime LoggerDate
            {
                get
                {
                    return loggerDate;
                }
                set
                {
                    loggerDate=value;
                    return;
                }
            }
            /// <summary>
            /// A signed int kept apart from the DateTime in LoggerDate. Setting one does not
            /// recompute the other.
            /// </summary>
            internal int LoggerOffset
            {
                get
                {
                    return loggerOffset;
                }
                set
                {
                    loggerOffset=value;
                    return;
                }
            }
            internal bool ReCalibrated
            {
                get
                {
                    return reCalibrated;
                }
                set
                {
                    reCalibrated=value;
                    return;
                }
            }
            /// <summary>
            /// CalInstallKey and CalVersion are single bytes, so each holds a value from 0 to 255.
            /// </summary>
            internal byte CalInstallKey
            {
                get
                {
                    return calInstallKey;
                }
                set
                {
                    calInstallKey=value;
                    return;
                }
            }
            /// <summary>
            /// Independent of ReCalibrated and FixCalibration; setting the version does not change
            /// any calibration flag.
            /// </summary>
            internal byte CalVersion
            {
                get
                {
                    return calVersion;
                }
                set
                {
                    calVersion=value;
                    return;
                }
            }
            internal System.DateTime DisplayTime
            {
                get
                {
                    return displayTime;
                }
                set
                {
                    displayTime=value;
                    return;
                }
            }
            /// <summary>
            /// Reads false until something sets it. Nothing here switches MemorySource when it
            /// changes.
            /// </summary>
            internal bool FromFile
            {
                get
                {
                    return fromFile;
                }
                set
                {
                    fromFile=value;
                    return;
                }
            }
            /// <summary>
            /// Independent of MemorySize and LogBufferSize; no relation among them is enforced
            /// here.
            /// </summary>
            internal uint MaxBuffer
            {
                get
                {
                    return maxBuffer;
                }
                set
                {
                    maxBuffer=value;
                    return;
                }
            }
            /// <summary>
            /// The property named ChipType has the type FlowControl. It reads that enum's zero
            /// value until assigned.
            /// </summary>
            internal FlowControl ChipType
            {
                get
                {
                    return chipType;
                }
                set
                {
                    chipType=value;
                    return;
                }
            }
            /// <summary>
            /// Reads DateTime.MinValue until it is assigned.
            /// </summary>
            internal System.DateTime RegRetrievalTime
            {
                get
                {
                    return regRetrievalTime;
                }
                set
                {
                    regRetrievalTime=value;
                    return;
                }
            }
            internal DraveFen.SDK.DraveFenIO.DEVICE_TYPE DeviceModel
            {
                get
                {
                    return deviceModel;
                }
                set
                {
                    deviceModel=value;
                    return;
                }
            }
            /// <summary>
            /// A ushort that reads zero until set.
            /// </summary>
            internal ushort BlockByteSize
            {
                get
                {
                    return blockByteSize;
                }
                set
                {
                    blockByteSize=value;
                    return;
                }
            }
            /// <summary>
            /// Reads false until something sets it.
            /// </summary>
            internal bool ReadRepeat
            {
                get
                {
                    return readRepeat;
                }
                set
                {
                    readRepeat=value;
                    return;
                }
            }
            /// <summary>
            /// TICProfile and ProductID are ushort values that read zero until set.
            /// </summary>
            internal ushort TICProfile
            {
                get
                {
                    return ticProfile;
                }
                set
                {
                    ticProfile=value;
                    return;
                }
            }
            internal ushort ProductID
            {
                get
                {
                    return productID;
                }
                set
                {
                    productID=value;
                    return;
                }
            }
            /// <summary>
            /// Reads the zero value of SENSOR_SCALE until assigned; the setter does no range check.
            /// </summary>
            internal DraveFen.SDK.DraveFenIO.SENSOR_SCALE SelectedScale
            {
                get
                {
                    return selectedScale;
                }
                set
                {
                    selectedScale=value;
                    return;
                }
            }
            /// <summary>
            /// This property is named ControlFlags but has the type FrameFlags and is backed by
            /// controlFlags. It has no link to AlertControl, whose type is named ControlFlags.
            /// </summary>
            internal FrameFlags ControlFlags
            {
                get
                {
                    return controlFlags;
                }
                set
                {
                    controlFlags=value;
                    return;
                }
            }
            /// <summary>
            /// Holds null until set, so code reading it should allow for a null serial number.
            /// </summary>
            internal string SerialNumber
            {
                get
                {
                    return serialNumber;
                }
                set
                {
                    serialNumber=value;
                    return;
                }
            }
            /// <summary>
            /// A separate flag from ReCalibrated and the protected IsCalibrated, and none of them
            /// updates the others.
            /// </summary>
            internal bool FixCalibration
            {
                get
                {
                    return fixCalibration;
                }
                set
                {
                    fixCalibration=value;
                    return;
                }
            }
            /// <summary>
            /// UsricRawHigh and UsricRawLow are signed ints set independently. Nothing here checks
            /// that the high value is at least the low one.
            /// </summary>
            internal int UsricRawHigh
            {
                get
                {
                    return usricRawHigh;
                }
                set
                {
                    usricRawHigh=value;
                    return;
                }
            }
            internal int UsricRawLow
            {
                get
                {
                    return usricRawLow;
                }
                set
                {
                    usricRawLow=value;
                    return;
                }
            }
            /// <summary>
            /// The getter returns null until an array is set. USricRawAlerts and USricRawAlerts2
            /// are separate arrays whose lengths are not checked against each other.
            /// </summary>
            internal int[] USricRawAlerts
            {
                get
                {
                    return usricRawAlerts;
                }
                set
                {
                    usricRawAlerts=value;
                    return;
                }
            }
            internal int[] USricRawAlerts2
            {
                get
                {
                    return usricRawAlerts2;
                }
                set
                {
                    usricRawAlerts2=value;
                    return;
                }
            }
            /// <summary>
            /// Reads the zero value of LineState until assigned.
            /// </summary>
            internal LineState MinMaxControl
            {
                get
                {
                    return minMaxControl;
                }
                set
                {
                    minMaxControl=value;
                    return;
                }
            }
    }
}
