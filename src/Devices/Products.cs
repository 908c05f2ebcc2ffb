/*
 * Defines concrete logger products, each a thin subclass of TicDevice, LoggerDevice or
 * TemperatureProtocolBase that fixes its identity, memory size and temperature range. Every
 * constructor calls a private Init that first runs the base PreInitialize and InitializeDefaults,
 * then assigns product-specific values, so those assignments replace anything the defaults set.
 * Every class here answers true to SupportsBulkRead. Some also override ApplyProductInfo to patch
 * the ProductInfo record passed by reference, and Trel8 overrides GetPadByte as well.
 */
using System;
using System.Text;
using FTD2XX_NET;
using System.Windows.Forms;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    #region TIC20R
    internal class Tic20Device : TicDevice
    {
        internal Tic20Device()
        {
            Init();
        }

        /// <summary>
        /// Both constructors run the same Init, so a device built with a cell type is configured
        /// exactly like one built without.
        /// </summary>
        internal Tic20Device(int CellType)
        {
            Init();
        }

        private void Init()
        {
            // Base setup must come first: the property assignments below only take effect because
            // they run after InitializeDefaults, which could otherwise replace them.
            PreInitialize();
            InitializeDefaults();

            ProductName = ResourceStrings.GetString(9061);
            DeviceID = DEVICE_TYPE.TIC20;
            DeviceModel = DEVICE_TYPE.TIC20;
            LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;
        }

        protected override bool SupportsBulkRead()
        {
            return true;
        }
    }
    #endregion //TIC20R

    #region TIC20RW1
    internal class Tic20W1Device : TicDevice
    {
        internal Tic20W1Device()
        {
            Init();
        }

        private void Init()
        {
            PreInitialize();
            InitializeDefaults();

            ProductName = ResourceStrings.GetString(9072);
            DeviceID = DEVICE_TYPE.TIC20W1;
            // DeviceID marks the W1 variant, while DeviceModel stays TIC20 so that the model value
            // groups it with the plain TIC20 and the W2.
            DeviceModel = DEVICE_TYPE.TIC20;
            LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;
        }

        protected override bool SupportsBulkRead()
        {
            return true;
        }
    }
    #endregion //TIC20RW1

    #region TIC20RW2
    internal class Tic20W2Device : TicDevice 
    {
        internal Tic20W2Device()
        {
            Init();
        }

        private void Init()
        {
            PreInitialize();
            InitializeDefaults();

            ProductName = ResourceStrings.GetString(9089);
            DeviceID = DEVICE_TYPE.TIC20W2;
            DeviceModel = DEVICE_TYPE.TIC20;
            LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;
        }

        protected override bool SupportsBulkRead()
        {
            return true;
        }
    }
    #endregion //TIC20RW2

    #region TICT
    internal class TictDevice : TicDevice
    {
        internal TictDevice()
        {
            Init();
        }

        internal TictDevice(int CellType)
        {
            Init();
        }

        private void Init()
        {
            PreInitialize();
            InitializeDefaults();

            ProductName = ResourceStrings.GetString(9106);
            // Of the products in this file, only TICT sets MaxRecordDelay, to 15300; the others
            // keep whatever value the base initialization leaves.
            MaxRecordDelay = 15300;
            DeviceID = DEVICE_TYPE.TICT;
            DeviceModel = DEVICE_TYPE.TICT;
            // The lower limit is TICT-specific, while the upper limit is the SRIC one shared with
            // the TIC20 family above.
            LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_TICT;
            UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;
        }

        protected override bool SupportsBulkRead()
        {
            return true;
        }
    }
	#endregion

    #region TRED307F
    internal class Tred307FDevice : LoggerDevice 
    {
        internal Tred307FDevice()
        {
            Init();
        }

        private void Init()
        {
            PreInitialize();
            InitializeDefaults();

            ProductName = ResourceStrings.GetString(9115);
            DeviceID = DEVICE_TYPE.TRED307F;
            DeviceModel = DEVICE_TYPE.TRED;
            // 16384 is 2^14 and matches the MemorySize given to the other TRED, TREL8 and TREX8
            // products in this file.
            MemorySize = 16384u;
            LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIX;
            UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_TREX;
        }

        protected override bool SupportsBulkRead()
        {
            return true;
        }

        /// <summary>
        /// PI is passed by ref, so the version and flag changes land in the caller's record.
        /// RevisionMajor, by contrast, is set on the device object itself as a side effect of this
        /// call.
        /// </summary>
        protected override void ApplyProductInfo(ref ProductInfo PI)
        {
            RevisionMajor = 1;

            PI.Version = ResourceStrings.GetString(8839);
            // The |= adds FIXED_CELL while keeping any flags already present in PI.ExtraFlags.
            PI.ExtraFlags |= EXTRA_FLAGS.FIXED_CELL;
        }
 
    }
	#endregion //TRED307F

    #region TRED307R
    internal class Tred307RDevice : LoggerDevice 
    {
        internal Tred307RDevice()
        {
            Init();
        }

        private void Init()
        {
            PreInitialize();
            InitializeDefaults();

            ProductName = ResourceStrings.GetString(9134);
            DeviceID = DEVICE_TYPE.TRED307R;
            DeviceModel = DEVICE_TYPE.TRED;
            MemorySize = 16384u;
            LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIX;
            UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_TREX;
        }

        protected override bool SupportsBulkRead()
        {
            return true;
        }

        protected override void ApplyProductInfo(ref ProductInfo PI)
        {
            RevisionMajor = 1;
            
            PI.Version = ResourceStrings.GetString(8839);
            // This sets REPLACEABLE_CELL where the 307F sets FIXED_CELL; otherwise the two
            // products share their memory size, temperature limits and version string.
            PI.ExtraFlags |= EXTRA_FLAGS.REPLACEABLE_CELL;
            // Plain assignment replaces any DAControl flags already in PI rather than adding to
            // them.
            PI.DAControl = DACONTROL_FLAGS.BEEPER_INSTALLED;
        }
 
    }
    #endregion //TRED307R

    #region TREL8

    internal class Trel8Device : TemperatureProtocolBase
    {
        internal Trel8Device()
        {
            Init();
        }

        private void Init()
        {
            PreInitialize();
            InitializeDefaults();

            ProductName = ResourceStrings.GetString(9153);
            DeviceID = DEVICE_TYPE.TREL8;
            DeviceModel = DEVICE_TYPE.TREL8;
            MemorySize = 16384u;
            LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIL;
            UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_TRIL;
        }

        protected override bool SupportsBulkRead()
        {
            return true;
        }

        /// <summary>
        /// Returns 252 (0xFC) for every CellType, since the argument is not consulted.
        /// </summary>
        protected override byte GetPadByte(FirmwareProfile CellType)
        {
            return 252;
        }

        protected override void ApplyProductInfo(ref ProductInfo PI)
        {
            // Only the first sensor's alert thresholds change, and the indexing throws if
            // PI.Sensors holds no element.
            PI.Sensors[0].UpperAlert = 40;
            PI.Sensors[0].LowerAlert = -80;
        }
    }
    #endregion //TREL8

    #region TREX8

    /// <summary>
    /// Unlike Trel8, this class keeps the base ApplyProductInfo and GetPadByte, and it uses the
    /// TRIX/TREX temperature limits.
    /// </summary>
    internal class Trex8Device : TemperatureProtocolBase
    {
        internal Trex8Device()
        {
            Init();
        }

        private void Init()
        {
            PreInitialize();
            InitializeDefaults();

            ProductName = ResourceStrings.GetString(9166);
            DeviceID = DEVICE_TYPE.TREX8;
            DeviceModel = DEVICE_TYPE.TREX8;
            MemorySize = 16384u;
            LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIX;
            UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_TREX;
        }

        protected override bool SupportsBulkRead()
        {
            return true;
        }
    }
	#endregion //TREX8
}
