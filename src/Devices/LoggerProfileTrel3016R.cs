using DraveFen.SDK;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
	//This class describes a USRIC USB Connectivity TREL product
	internal class LoggerProfileTrel3016R : LoggerDevice
	{
		internal LoggerProfileTrel3016R()
		{
			PreInitialize();
			InitializeDefaults();

			ProductName = ResourceStrings.GetString(3699);
			DeviceID = DEVICE_TYPE.TREL3016R;
			DeviceModel = DEVICE_TYPE.TRED;
			// 32 * 1024 gives 32768 bytes of memory.
			MemorySize = 32 * 1024;

			LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIL;
			UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_TRIL;
			// 16008 plus 8 * 3 gives a buffer of 16032.
			MaxBuffer = 16008 + (8 * 3);
		}

		protected override bool SupportsBulkRead()
		{
			return true;
		}

		// Set product configuration info that varies with the version of the data interface
		protected override void ApplyProductInfo(ref ProductInfo DraveFenInfo)
		{
			// Alert limits are forced to 40 and -80 in both the sensor settings and the threshold
			// table, so the two stay consistent.
			DraveFenInfo.Sensors[0].UpperAlert = 40;
			DraveFenInfo.Sensors[0].LowerAlert = -80;
			DraveFenInfo.AlertThreshold[0] = 40;
			DraveFenInfo.AlertThreshold[1] = -80;
			DraveFenInfo.ExtraFlags |= EXTRA_FLAGS.EVEN_INTERVAL | EXTRA_FLAGS.CAN_BUTTON_STOP
											| EXTRA_FLAGS.CAN_QUICKSTART | EXTRA_FLAGS.SUPPORTS_MINMAX_RESET;
			// USB connected is cleared for this product even if the incoming info had it set.
			DraveFenInfo.ExtraFlags &= ~EXTRA_FLAGS.USB_CONNECTED;
			// Assignment rather than OR, so any other data assistant control bits are dropped and
			// only the beeper flag remains.
			DraveFenInfo.DAControl = DACONTROL_FLAGS.BEEPER_INSTALLED;
		} // ApplyProductInfo
	} // class LoggerProfileTrel3016R
} // namespace
