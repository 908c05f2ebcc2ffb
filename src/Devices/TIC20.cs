/*
 * Defines four concrete logger device types: two TIC20 variants, a TRED logger and a UHADO
 * temperature-humidity logger. Each constructor calls PreInitialize and then InitializeDefaults,
 * and only after that assigns its product name, device ID, model, temperature limits and any
 * memory sizes, so these later assignments win over whatever the defaults set. Every type reports
 * bulk-read support. TredDevice and UhadoDevice also adjust the ProductInfo capability flags.
 */
using DraveFen.SDK;
using System;
using DraveFenIO = DraveFen.SDK.DraveFenIO;

namespace Devices
{
    /// <summary>
    /// This class differs from Tic20WrDevice only in its product name string and DeviceID; both use
    /// the TIC20 DeviceModel and the SRIC temperature limits.
    /// </summary>
    internal class Tic20WpDevice : TicDevice
    {
        internal Tic20WpDevice()
        {
            PreInitialize();
            InitializeDefaults();
            ProductName = ResourceStrings.GetString(2969);
            DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TIC20WP;
            DeviceModel = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TIC20;
            LowerTempLimit = DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            UpperTempLimit = DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;
        }
        protected override bool SupportsBulkRead()
        {
            return true;
        }
    }
    internal class Tic20WrDevice : TicDevice
    {
        internal Tic20WrDevice()
        {
            PreInitialize();
            InitializeDefaults();
            ProductName = ResourceStrings.GetString(2986);
            DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TIC20WR;
            DeviceModel = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TIC20;
            LowerTempLimit = DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            UpperTempLimit = DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;
        }
        protected override bool SupportsBulkRead()
        {
            return true;
        }
    }

    internal class TredDevice : LoggerDevice
    {
        internal TredDevice()
        {
            PreInitialize();           
            InitializeDefaults();
            ProductName = ResourceStrings.GetString(3003);
            DeviceID = DraveFenIO.DEVICE_TYPE.TRED3016R;             
            DeviceModel = DraveFenIO.DEVICE_TYPE.TRED;
            MemorySize = 32768;
            LowerTempLimit = DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIX;
            UpperTempLimit = DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_TREX;
            MaxBuffer = 16032;
        }

        protected override bool SupportsBulkRead()
        {
            return true;
        }
        // set the available options on the device object
        protected override void ApplyProductInfo(ref DraveFenIO.ProductInfo dev)
        {
            // The capability bits are ORed in, so any bits already set on dev are kept.
            dev.ExtraFlags |= (DraveFenIO.EXTRA_FLAGS.EVEN_INTERVAL | DraveFenIO.EXTRA_FLAGS.CAN_BUTTON_STOP |
                DraveFenIO.EXTRA_FLAGS.CAN_QUICKSTART | DraveFenIO.EXTRA_FLAGS.SUPPORTS_MINMAX_RESET);
            // DAControl is assigned rather than ORed, so any bits set earlier are replaced and
            // only BEEPER_INSTALLED remains.
            dev.DAControl = DraveFenIO.DACONTROL_FLAGS.BEEPER_INSTALLED;
        }
    }

    internal class UhadoDevice : TemperatureHumidityLogger
    {
        internal UhadoDevice()
        {
            PreInitialize();
            InitializeDefaults();
            MinLogInterval = 30000;
            DeviceModel = DraveFenIO.DEVICE_TYPE.USRIC;  
            DeviceID = DraveFenIO.DEVICE_TYPE.UHADO16;
            ProductName = ResourceStrings.GetString(3033);
            MaxBuffer = 16128;     
            MemorySize = 65536;            
            LowerTempLimit = DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            UpperTempLimit = DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_UTRIX;
            padRecords = true;            
        }        
    
        protected override bool SupportsBulkRead()
        {
            return true;
        }
        /// <summary>
        /// The two start bits are combined, so both button start and date-time start are reported.
        /// </summary>
        internal override DraveFenIO.START_METHOD GetStartMethod()
        {
            return (DraveFenIO.START_METHOD.BUTTON | DraveFenIO.START_METHOD.DATE_TIME);
        }                
        internal override bool IsValidRegister(byte input)
        {
            // Since input is a byte, this is true only for 0; for example, 0 is accepted and 1 is
            // rejected.
            return (input <= 0 ? true : false);
        }
        protected override void ApplyProductInfo(ref DraveFenIO.ProductInfo dev)
        {
            // This sets the device object's own RevisionMajor, not a field of dev, as a side
            // effect of applying product info.
            RevisionMajor = 0;  
            dev.Version = ResourceStrings.GetString(3024);
            dev.NumReadingsConfig = 16000;
            dev.DeviceFlags |= DraveFenIO.DEVICE_FLAGS.LOGGING_CONTINUOUS;
            dev.ExtraFlags |= DraveFenIO.EXTRA_FLAGS.REPLACEABLE_CELL |
                    DraveFenIO.EXTRA_FLAGS.CAN_BUTTON_STOP |
                    DraveFenIO.EXTRA_FLAGS.USBLT_CAN_GENERATE_FILES |
                    DraveFenIO.EXTRA_FLAGS.USBLT_ADV_OPTIONS_1 |
                    DraveFenIO.EXTRA_FLAGS.EXPANDED_DELAY_VALUES|
                    DraveFenIO.EXTRA_FLAGS.CAN_HOLDOFF |
                    DraveFenIO.EXTRA_FLAGS.SUPPORTS_MINMAX_RESET;
            // CAN_ALARM is not among the bits added above, so clearing it here removes any alarm
            // capability set on dev before this method runs.
            dev.ExtraFlags &= ~DraveFenIO.EXTRA_FLAGS.CAN_ALARM;             
        }
    }
}
