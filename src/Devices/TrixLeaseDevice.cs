/*
 * Sets up the lease variant of the HAXO8-type logger. It runs the base pre-initialisation and
 * defaults first, then sets its own name, memory size and temperature limits, turns off bulk
 * reads, and marks the product info as lease-controlled with one start allowed.
 */
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    internal class TrixLeaseDevice : HaxoLoggerDevice
    {
        internal TrixLeaseDevice()
        {
            this.Initialize();
        }

        /// <summary>
        /// The model-specific assignments follow PreInitialize and InitializeDefaults, so after
        /// construction they hold whatever those base calls set.
        /// </summary>
        private void Initialize()
        {
            this.PreInitialize();
            this.InitializeDefaults();
            base.ProductName = ResourceStrings.GetString(2845);
            base.DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.HAXO8;
            base.DeviceModel = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.HAXO8;
            base.MemorySize = 32768u;
            base.LowerTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIX;
            base.UpperTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_TRIX;
        }

        protected override bool SupportsBulkRead()
        {
            return false;
        }

        protected override void ApplyProductInfo(ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
        {
            // The OR adds the lease flag and keeps any flags already set, while the start counters
            // are fixed at one configured start and one remaining start.
            productInfo.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LEASE_CONTROL;
            productInfo.MaxStartsConfig = 1u;
            productInfo.StartsRemaining = 1;
        }
    }
}
