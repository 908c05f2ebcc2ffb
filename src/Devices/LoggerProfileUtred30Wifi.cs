/*
 * Configures the UTRED30 wifi logger profile: the constructor fixes interval, memory, buffer and
 * temperature limits, and ApplyProductInfo fills a ProductInfo with version text, a fresh network
 * setup and feature flags.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DraveFen.SDK;
using DraveFen.SDK.DraveFenIO;
using System.Text;

namespace Devices
{
	//This class describes a USRIC UTRED30 wifi product
	internal class LoggerProfileUtred30Wifi : WifiDeviceConfig
	{
		internal LoggerProfileUtred30Wifi()
		{
			// Product values below follow these calls, so they replace anything the calls set for
			// the same members.
			PreInitialize();
			InitializeDefaults();

			MinLogInterval = 30000;
			DeviceModel = DEVICE_TYPE.USRIC;
			DeviceID = DEVICE_TYPE.UTRED30WIFI;

			ProductName = ResourceStrings.GetString(3674);
			MaxBuffer = 16256;
			MemorySize = 32 * 1024;
			LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_TRIX;
			UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_TREX;
			padRecords = true;
		} // constructor

		internal override bool IsValidRegister(byte DeviceType)
		{
			// A byte can't be negative, so only register type 0 passes; 1 gives false.
			return (DeviceType <= 0);
		}

		protected override void ApplyProductInfo(ref ProductInfo DraveFenInfo)
		{
			DraveFenInfo.Version = ResourceStrings.GetString(3644);
			DraveFenInfo.NetworkInfo = new NetworkInfo();
			// The new NetworkInfo starts at NONE, so this sets exactly ENCRYPTION and DHCP.
			DraveFenInfo.NetworkInfo.NetWorkConfig = NETWORK_FLAGS.ENCRYPTION | NETWORK_FLAGS.DHCP;
			DraveFenInfo.NumReadingsConfig = 16000;	// this device uses continuous logging and has a larger log memory
			DraveFenInfo.DeviceFlags |= DEVICE_FLAGS.LOGGING_CONTINUOUS;
			DraveFenInfo.ExtraFlags |= EXTRA_FLAGS.REPLACEABLE_CELL | EXTRA_FLAGS.CAN_BUTTON_STOP | EXTRA_FLAGS.USBLT_CAN_GENERATE_FILES |
				  EXTRA_FLAGS.USBLT_ADV_OPTIONS_1 | EXTRA_FLAGS.EXPANDED_DELAY_VALUES | EXTRA_FLAGS.CAN_HOLDOFF | EXTRA_FLAGS.SUPPORTS_MINMAX_RESET;
			DraveFenInfo.ExtraFlags &= ~EXTRA_FLAGS.INCOMPATIBLE;
		} // ApplyProductInfo
	} // class LoggerProfileUtred30Wifi
} // namespace
