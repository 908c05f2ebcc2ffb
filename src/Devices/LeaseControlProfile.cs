/*
 * Configures the lease-control device profile on top of AlertSettingsMapper. The constructor fixes
 * the profile's limits and identity. The overrides report that bulk read is not supported and that
 * starts may come from the button or a date and time. ApplyProductInfo rewrites the caller's
 * ProductInfo by reference and also sets RevisionMajor on this object.
 */
using DraveFen.SDK.DraveFenIO;
using System;
using System.Text;

namespace Devices
{
    class LeaseControlProfile : AlertSettingsMapper
    {
        internal LeaseControlProfile()
        {
            // Setup constants
            PreInitialize();
            InitializeDefaults();

            // These are assigned after PreInitialize and InitializeDefaults, so they replace any
            // values those calls set.
            MinLogInterval = 30000;
            DeviceModel = DEVICE_TYPE.USRIC;
            DeviceID = DEVICE_TYPE.USRID16;
            ProductName = ResourceStrings.GetString(3601);
            MaxBuffer = 16256;
            MemorySize = 32768;
            LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_UTRID;
        }


        //
        // Product-specific helper functions
        //
        protected override bool SupportsBulkRead()
        {
            return false;
        }

        internal override START_METHOD GetStartMethod()
        {
            return (START_METHOD.BUTTON | START_METHOD.DATE_TIME);
        }

        internal override bool IsValidRegister(byte b)
        {
            // A byte is never below zero, so only register 0 passes.
            return b <= 0;
        }

        protected override void ApplyProductInfo(ref ProductInfo pi)
        {
            RevisionMajor = 2;
            pi.Version = ResourceStrings.GetString(3592);
            pi.NumReadingsConfig = 16000;      // Number of points to be recorded

            // Continuous logging is cleared before LEASE_CONTROL is added, so an incoming
            // ProductInfo flagged for continuous logging leaves without that flag.
            pi.DeviceFlags &= ~DEVICE_FLAGS.LOGGING_CONTINUOUS;
            pi.DeviceFlags |= DEVICE_FLAGS.LEASE_CONTROL;

            pi.ExtraFlags |=
                EXTRA_FLAGS.CAN_BUTTON_STOP |
                EXTRA_FLAGS.USBLT_CAN_GENERATE_FILES |
                EXTRA_FLAGS.USBLT_ADV_OPTIONS_1 |
                EXTRA_FLAGS.EXPANDED_DELAY_VALUES |
                EXTRA_FLAGS.CAN_HOLDOFF;

            // Unlike ContinuousLoggingProfile, this adds no REPLACEABLE_CELL and sets FIXED_CELL
            // instead.
            pi.ExtraFlags |= EXTRA_FLAGS.FIXED_CELL;
        }

    }
}
