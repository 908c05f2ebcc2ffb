/*
 * Configures one continuous-logging device profile on top of AlertSettingsMapper. The constructor
 * fixes the profile's limits and identity. The overrides report that bulk read is supported, that
 * starts may come from the button or a date and time, and that register 0 is the only valid
 * register. ApplyProductInfo adjusts a caller's ProductInfo by reference.
 */
using DraveFen.SDK.DraveFenIO;
using System;
using System.Text;

namespace Devices
{
    class ContinuousLoggingProfile : AlertSettingsMapper
    {
        internal ContinuousLoggingProfile()
        {
            // Setup constants
            PreInitialize();
            InitializeDefaults();

            // These are set after the two initialization calls, so they replace any value those
            // calls gave these properties.
            MinLogInterval = 30000;
            DeviceModel = DEVICE_TYPE.USRIC;
            DeviceID = DEVICE_TYPE.UTRED16;
            ProductName = ResourceStrings.GetString(3627);
            MaxBuffer = 16256;
            MemorySize = 32768;
            LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIX;
            UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_TREX;
        }


        //
        // Product-specific helper functions
        //
        protected override bool SupportsBulkRead()
        {
            return true;
        }

        internal override START_METHOD GetStartMethod()
        {
            return (START_METHOD.BUTTON | START_METHOD.DATE_TIME);
        }

        internal override bool IsValidRegister(byte b)
        {
            // A byte can never be negative, so only register 0 passes.
            return b <= 0;
        }

        protected override void ApplyProductInfo(ref ProductInfo pi)
        {
            // RevisionMajor is set on this object as a side effect, not on pi.
            RevisionMajor = 0;
            pi.Version = ResourceStrings.GetString(3618);
            pi.NumReadingsConfig = 16000;      // Number of points to be recorded

            pi.DeviceFlags |= DEVICE_FLAGS.LOGGING_CONTINUOUS;
            pi.ExtraFlags |=
                EXTRA_FLAGS.REPLACEABLE_CELL |
                EXTRA_FLAGS.CAN_BUTTON_STOP |
                EXTRA_FLAGS.USBLT_CAN_GENERATE_FILES |
                EXTRA_FLAGS.USBLT_ADV_OPTIONS_1 |
                EXTRA_FLAGS.EXPANDED_DELAY_VALUES |
                EXTRA_FLAGS.CAN_HOLDOFF;

            // This runs after the OR, so FIXED_CELL ends up cleared even if pi arrived with it
            // set, and the cell is reported as replaceable.
            pi.ExtraFlags &= ~EXTRA_FLAGS.FIXED_CELL;
        }

    }
}
