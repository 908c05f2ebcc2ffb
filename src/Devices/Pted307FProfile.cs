/*
 * Describes the PTED307F logger. PreInitialize and InitializeDefaults run first, so the name, IDs,
 * memory size (16 × 1024 = 16384 bytes) and temperature limits set after them replace anything
 * they set. Applying product info sets the version string and adds FIXED_CELL while keeping other
 * flags.
 */
using System;
using System.Text;
using DraveFen.SDK.DraveFenIO;

namespace Devices {
    internal class Pted307FProfile : LoggerDevice {
        internal Pted307FProfile() {
            PreInitialize();
            InitializeDefaults();
            ProductName = ResourceStrings.GetString(8848);
            DeviceID = DEVICE_TYPE.PTED307F;
            DeviceModel = DEVICE_TYPE.TRED;
            MemorySize = 16 * 1024;
            LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIX;
            UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_TREX;
        }
        protected override bool SupportsBulkRead() { return true; }
        protected override void ApplyProductInfo(ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo) {
            RevisionMajor = 1;//TED is only on rev1
            productInfo.Version = ResourceStrings.GetString(8839);
            productInfo.ExtraFlags |= EXTRA_FLAGS.FIXED_CELL;
        }
    }
}
