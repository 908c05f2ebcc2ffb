/*
 * Describes the PTID307F logger. PreInitialize and InitializeDefaults run first, so the name, IDs,
 * memory size (16 × 1024 = 16384 bytes) and SRIC temperature limits set after them replace
 * anything they set. Applying product info sets the version string and adds FIXED_CELL while
 * keeping other flags.
 */
using System;
using System.Text;
using DraveFen.SDK.DraveFenIO;

namespace Devices {
    internal class Ptid307FProfile : LoggerDevice {
        internal Ptid307FProfile() {
            PreInitialize();
            InitializeDefaults();
            ProductName = ResourceStrings.GetString(8867);
            DeviceID = DEVICE_TYPE.PTID307F;
            DeviceModel = DEVICE_TYPE.TRID;
            MemorySize = 16 * 1024;
            LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;
        }
        protected override bool SupportsBulkRead() { return true; }
        protected override void ApplyProductInfo(ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo) {
            RevisionMajor = 1;//TID is only on rev1
            productInfo.Version = ResourceStrings.GetString(8839);
            productInfo.ExtraFlags |= EXTRA_FLAGS.FIXED_CELL;
        }
    }
}
