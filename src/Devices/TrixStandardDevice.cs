/*
 * Sets up the standard variant of the HAXO8-type logger, using the same memory size and
 * temperature limits as the lease variant. It differs only in its product name string, in allowing
 * bulk reads, and in leaving product info unchanged.
 */
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
    internal class TrixStandardDevice : HaxoLoggerDevice
    {
        internal TrixStandardDevice()
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this.PreInitialize();
            this.InitializeDefaults();
            base.ProductName = ResourceStrings.GetString(2858);
            base.DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.HAXO8;
            base.DeviceModel = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.HAXO8;
            base.MemorySize = 32768u;
            base.LowerTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIX;
            base.UpperTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_TRIX;
        }

        protected override bool SupportsBulkRead()
        {
            return true;
        }
    }
}
