using System;
using System.Diagnostics.CodeAnalysis;
using DraveFen.SDK;
using DraveFen.SDK.DraveFenIO;
using System.Text;

namespace Devices
{
	//This class describes a USRIC USB Connectivity UTRED product
	internal class LoggerProfileUtred3016R : WifiDeviceConfig
	{
		#region C-  -  -  Constructors

		/// <summary>
		/// Constructor for this class.  Sets all products specific variables.
		/// </summary>
		internal LoggerProfileUtred3016R()
		{
			PreInitialize();
			InitializeDefaults();

			// Minimum logging interval in milliseconds, so 30000 is thirty seconds.
			MinLogInterval = 30000;
			DeviceModel = DEVICE_TYPE.USRIC;
			DeviceID = DEVICE_TYPE.UTRED3016R;

			ProductName = ResourceStrings.GetString(3653);
			MaxBuffer = 16256;
			MemorySize = 32 * 1024;
			LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIX;
			UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_TREX;
			// Records are padded for this product.
			padRecords = true;
		} // constructor

		#endregion C-  -  -  Constructors

		#region P-  -  -  Public Methods

		internal override bool IsValidRegister(byte DeviceType)
		{
			// Only register value 0 is accepted.
			return (DeviceType <= 0);
		}

		protected override void ApplyProductInfo(ref ProductInfo DraveFenInfo)
		{
			DraveFenInfo.Version = ResourceStrings.GetString(3644);
			// A fresh NetworkInfo replaces any existing settings; unlike the wifi model no network
			// flags are set, so its config stays NONE.
			DraveFenInfo.NetworkInfo = new NetworkInfo();
			// Reading count is fixed at 16000 regardless of the memory reported.
			DraveFenInfo.NumReadingsConfig = 16000;	// this device uses continuous logging and has a larger log memory
			DraveFenInfo.DeviceFlags |= DEVICE_FLAGS.LOGGING_CONTINUOUS;

			DraveFenInfo.ExtraFlags |= EXTRA_FLAGS.REPLACEABLE_CELL | EXTRA_FLAGS.CAN_BUTTON_STOP | EXTRA_FLAGS.USBLT_CAN_GENERATE_FILES |
				 EXTRA_FLAGS.USBLT_ADV_OPTIONS_1 | EXTRA_FLAGS.EXPANDED_DELAY_VALUES | EXTRA_FLAGS.CAN_HOLDOFF | EXTRA_FLAGS.SUPPORTS_MINMAX_RESET;
			// Clears the incompatible flag after the others are set, so this product is never
			// marked incompatible.
			DraveFenInfo.ExtraFlags &= ~EXTRA_FLAGS.INCOMPATIBLE;
        } // ApplyProductInfo
		#endregion P-  -  -  Public Methods
	} // class LoggerProfileUtred3016R
} // namespace
