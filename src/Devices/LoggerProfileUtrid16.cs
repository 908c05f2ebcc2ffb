using System;
using DraveFen.SDK;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
	//This class describes a USB reusable TREX Temp Rise with Integration
	internal class LoggerProfileUtrid16 : AlertSettingsMapper
	{
		#region C-  -  -  Constructors

		/// <summary>
		/// Constructor for this class.  Sets all products specific variables.
		/// </summary>
		internal LoggerProfileUtrid16()
		{
			PreInitialize();
			InitializeDefaults();

			// Minimum logging interval in milliseconds, so 30000 is thirty seconds.
			MinLogInterval = 30000;
			DeviceModel = DEVICE_TYPE.USRIC;
			DeviceID = DEVICE_TYPE.UTRID16;

			ProductName = ResourceStrings.GetString(3718);
			// 16256 is twice the 8128 buffer of the 16 KB model, matching the doubled 32 * 1024 =
			// 32768 byte memory.
			MaxBuffer = 16256;
			MemorySize = 32 * 1024;
			LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
			UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_UTRID;

		} // contructor

		#endregion C-  -  -  Constructors

		#region P-  -  -  Public Methods		

		protected override bool SupportsBulkRead()
		{
			return true;
		}

		/// <summary>
		/// Controls the possible start methods this product can use.
		/// </summary>
		internal override START_METHOD GetStartMethod()
		{
			// Only button and date/time starts are offered to this product.
			return START_METHOD.BUTTON | START_METHOD.DATE_TIME;
		}

		internal override bool IsValidRegister(byte DeviceType)
		{
			// Only register value 0 is accepted.
			return (DeviceType <= 0);
		}

		protected override void ApplyProductInfo(ref ProductInfo DraveFenInfo)
		{
			RevisionMajor = 0;

			DraveFenInfo.Version = ResourceStrings.GetString(3618);

			// Reading count is fixed at 16000 regardless of the memory reported by the device.
			DraveFenInfo.NumReadingsConfig = 16000;	// this device uses continuous logging and has a larger log memory
			DraveFenInfo.DeviceFlags |= DEVICE_FLAGS.LOGGING_CONTINUOUS;
			DraveFenInfo.ExtraFlags |= EXTRA_FLAGS.REPLACEABLE_CELL | EXTRA_FLAGS.CAN_BUTTON_STOP | EXTRA_FLAGS.USBLT_CAN_GENERATE_FILES |
				 EXTRA_FLAGS.USBLT_ADV_OPTIONS_1 | EXTRA_FLAGS.EXPANDED_DELAY_VALUES | EXTRA_FLAGS.CAN_HOLDOFF;
			// Clears the incompatible flag after the others are set, so this product is never
			// marked incompatible whatever the incoming info held.
			DraveFenInfo.ExtraFlags &= ~EXTRA_FLAGS.INCOMPATIBLE;
        } // ApplyProductInfo
		#endregion P-  -  -  Public Methods
	} // class LoggerProfileUtrid16
} // namespace
