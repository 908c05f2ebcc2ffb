using System;using System.Runtime.InteropServices;
namespace DraveFen.SDK.DraveFenIO
{
    [Serializable]
    [ComVisible(true)]
    public enum STATISTICS_TYPE
    {
        ALL = 0,

        PRE_START = 1,

        AFTER_START = 2,

        BETWEEN_MARKS = 3,

        CUSTOM = 4
    }

    [Serializable]
    [ComVisible(true)]
    public enum TEMP_LIMITS
    {
        /// <summary>
        /// Several members share a value, so converting a value back to its name returns an
        /// arbitrary one of them; compare by value, not by name.
        /// </summary>
        LOWER_TEMP_LIMIT_TRIX = -40,

        LOWER_TEMP_LIMIT_HAXO = -40,

        LOWER_TEMP_LIMIT_TREX = -40,

        LOWER_TEMP_LIMIT_SRIC = -30,

        LOWER_TEMP_LIMIT_TRIL = -85,

        LOWER_TEMP_LIMIT_TREL = -85,

        LOWER_TEMP_LIMIT_TRID = -30,

        LOWER_TEMP_LIMIT_TRED = -40,

        LOWER_TEMP_LIMIT_TIC20 = -30,

        LOWER_TEMP_LIMIT_TICT = -25,

        LOWER_TEMP_LIMIT_IS0TAG = -25,

        LOWER_TEMP_LIMIT_USRIC = -30,

        LOWER_TEMP_LIMIT_USRIC_OLD = -25,

        LOWER_TEMP_LIMIT_USRIC4 = -30,

        LOWER_TEMP_LIMIT_UTRIX = -30,

        LOWER_TEMP_LIMIT_UTRIX_OLD = -25,

        LOWER_TEMP_LIMIT_UTRID = -30,

        LOWER_TEMP_LIMIT_UTRED = -40,

        LOWER_TEMP_LIMIT_TREL30 = -85,

        LOWER_TEMP_LIMIT_UHADO = -30,

        LOWER_TEMP_LIMIT_UHAXO = -30,

        UPPER_TEMP_LIMIT_TRIX = 85,

        UPPER_TEMP_LIMIT_HAXO = 85,

        UPPER_TEMP_LIMIT_TREX = 99,

        UPPER_TEMP_LIMIT_SRIC = 60,

        UPPER_TEMP_LIMIT_TRIL = 40,

        UPPER_TEMP_LIMIT_TREL = 40,

        UPPER_TEMP_LIMIT_TRID = 60,

        UPPER_TEMP_LIMIT_TRED = 99,

        UPPER_TEMP_LIMIT_TIC20 = 60,

        UPPER_TEMP_LIMIT_TICT = 60,

        UPPER_TEMP_LIMIT_IS0TAG = 60,

        UPPER_TEMP_LIMIT_USRIC = 60,

        UPPER_TEMP_LIMIT_UTRIX = 70,

        UPPER_TEMP_LIMIT_UTRID = 65,

        UPPER_TEMP_LIMIT_UTRED = 99,

        UPPER_TEMP_LIMIT_TREL30 = 40,

        UPPER_TEMP_LIMIT_UHADO = 70,

        UPPER_TEMP_LIMIT_UHAXO = 70,

        /// <summary>
        /// NO_UPPER_TEMP_LIMIT (100) and NO_LOWER_TEMP_LIMIT (-99) lie just outside every model
        /// limit above (99 and -85 at most), marking "no limit".
        /// </summary>
        NO_UPPER_TEMP_LIMIT = 100,

        NO_LOWER_TEMP_LIMIT = -99,
    }

    [Serializable]
    [ComVisible(true)]
    [Flags]
    public enum TIC_DA_FLAGS1
    {
        NONE = 0,
        /// <summary>
        /// Deprecated!  Use TIC_DA_FLAGS2.STANDARD20
        /// </summary>
        UNIT_DEGF = 0x0001,
        ALLOWRESTART = 0x0002,
        ALLOWSTOP = 0x0004,
        DISABLEPROFILE = 0x0008,
        /// <summary>
        /// ISOTAG_BATTERYTEST shares bit 0x0008 with DISABLEPROFILE, so testing either name matches
        /// both; which meaning applies depends on the device family.
        /// </summary>
        ISOTAG_BATTERYTEST = DISABLEPROFILE,
        ALERT_FLASH = 0x0010, //allow red led on alert mode
        /// <summary>
        /// ISOTAG_STATSENABLE is the same bit as ALERT_FLASH (0x0010), and ISOTAG_LOGENABLE below
        /// reuses LOOKUPTABLE (0x0020).
        /// </summary>
        ISOTAG_STATSENABLE = ALERT_FLASH,
        LOOKUPTABLE = 0x0020, //use tempfactor table during stats/profile
        ISOTAG_LOGENABLE = LOOKUPTABLE,
        POWERSAVE1 = 0x0040,
        POWERSAVE2 = 0x0080
    }

    [Serializable]
    [ComVisible(true)]
    [Flags]
    public enum TIC_DA_FLAGS2
    {
        NONE = 0,
        ALARM_SYMBOL = 0x0001, //deprecated
        ARROW_ALARM = 0x0002, //Deprecated! If this bit is on, we do not know what the device's alert behaviour is, so this usage is no longer supported
        ARROW_ICON = 0x0004, //deprecated
        HIDE_MIN_MAX = 0x0008, //hide MIN/MAX values
        TIME_LAPSE_MODE = 0x0010, //This bit of the Flags will have to be cleared in order to enable the time lapse mode
        /// <summary>
        /// STANDARD20 replaces TIC_DA_FLAGS1.UNIT_DEGF, which is marked deprecated.
        /// </summary>
        STANDARD20 = 0x0020,
        ISOTAG_DELAYSTOP = 0x0040,
        INCLUSIVE_ALARMS = 0x0080, //for supported devices, we should never use this value...just for recreating old behaviour
    }

    [Serializable]
    [ComVisible(true)]
    public enum UNSUPPORTED_COMMS
    {
        COMMS_UNKNOWN,
        COMMS_MODEM
    }

    [Serializable]
    [ComVisible(true)]
    [Flags]
    public enum USB_FILE_CONTROL
    {
        /// <summary>
        /// NONE is implicitly 0, so a value with no file bits set means no report files.
        /// </summary>
        NONE,
        PDF = 0x0001,
        LTD = 0x0002,
        CSV = 0x04,
        /// <summary>
        /// REGENERATE is bit 0x80, well above the file-type bits, so it combines with any of them.
        /// </summary>
        REGENERATE = 0x80
    }
}
