/*
 * Two sensor-logger profiles build on SensorLoggerBase with fixed product values. Each constructor
 * runs the base setup calls, then sets the name, type codes, memory size and temperature limits.
 * Each profile also reports no bulk-read support and patches the product info passed in by
 * reference.
 */
namespace Devices
{
    class Sric4Profile : SensorLoggerBase
    {
        internal Sric4Profile()
        {
            PreInitialize();
            InitializeDefaults();
            // These assignments come after the two setup calls, so they take effect over any
            // values those calls set.
            ProductName = ResourceStrings.GetString(8968);
            DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.SRIC4;
            DeviceModel = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.SRIC4;
            MemorySize = 8192;
            LowerTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            UpperTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;
        }

        protected override bool SupportsBulkRead()
        {
            return false;
        }
        
        protected override void ApplyProductInfo(ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
        {
            productInfo.NumReadingsConfig = 3500;
            productInfo.BatteryVoltage = 300;
            // The OR keeps any flags already set and adds lease control.
            productInfo.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LEASE_CONTROL;
            // Maximum starts and starts remaining are both set to 1.
            productInfo.MaxStartsConfig = 1;
            productInfo.StartsRemaining = 1;
        }
    }

    class Tril8Profile : SensorLoggerBase
    {
        internal Tril8Profile()
        {
            PreInitialize();
            InitializeDefaults();
            ProductName = ResourceStrings.GetString(8981);
            DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.SRIL8;
            DeviceModel = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.TRIL8;
            MemorySize = 16384;
            LowerTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIL;
            UpperTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_TRIL;
        }

        protected override bool SupportsBulkRead()
        {
            return false;
        }
        
        protected override void ApplyProductInfo(ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
        {
            // Unlike the SRIC4 profile, this one leaves the reading count and battery voltage as
            // the caller supplied them.
            productInfo.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LEASE_CONTROL;
            productInfo.MaxStartsConfig = 1;
            productInfo.StartsRemaining = 1;
        }
    }
}
