using System;
using DraveFen.SDK;
using DraveFen.SDK.DraveFenIO;

namespace Devices
{
	//This class describes a USRIC USB Connectivity product
	// isMarkIII tells whether it is a mark-iii one.
	internal class LoggerProfileUsric8 : AlertSettingsMapper
	{
		/// <summary>
		/// Both variants share the same memory size, interval and temperature limits; isMarkIII
		/// only changes DeviceID, which ApplyProductInfo then uses to pick the revision, version
		/// text and feature flags.
		/// </summary>
		internal LoggerProfileUsric8(bool isMarkIII, bool channelInfoVerified = false)
		{
			// Base defaults must be set first so the product values assigned below override them
			// rather than being overwritten.
			PreInitialize();
			InitializeDefaults();

			// Minimum logging interval in milliseconds, so 60000 is one minute.
			MinLogInterval = 60000;
			DeviceModel = DEVICE_TYPE.USRIC;
			DeviceID = DEVICE_TYPE.USRIC8;

			ProductName = ResourceStrings.GetString(3761);
			// MaxBuffer is the usable record space, somewhat below the 16 * 1024 = 16384 bytes of
			// memory set next.
			MaxBuffer = 8128;
			MemorySize = 16 * 1024;
			LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
			UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_SRIC;

			ChannelInfoVerified = channelInfoVerified;

			// The mark-iii variant keeps the same product name and limits; only the device ID
			// differs.
			if (isMarkIII)
			{
				this.DeviceID = DEVICE_TYPE.USRIC8M;
				this.ProductName = ResourceStrings.GetString(3761);
			}
		} // constructor

		#region Private Methods

		protected override bool SupportsBulkRead()
		{
			return false;
		}

		internal override bool IsValidRegister(byte DeviceType)
		{
			// Register values 0, 1 and 2 are accepted; any higher byte is rejected.
			return (DeviceType <= 2);
		}

		// Set product configuration info that varies with the version of the data interface
		protected override void ApplyProductInfo(ref ProductInfo DraveFenInfo)
		{
			// Every variant gets lease control, so this flag is set before branching on the device
			// ID.
			DraveFenInfo.DeviceFlags |= DEVICE_FLAGS.LEASE_CONTROL;

			if (DeviceID == DEVICE_TYPE.USRIC8M)
			{
				RevisionMajor = 6;
				DraveFenInfo.Version = ResourceStrings.GetString(3533);
				// Only the mark-iii variant gains button stop and expanded delay values; both
				// variants can generate files, use advanced options and hold off.
				DraveFenInfo.ExtraFlags |= EXTRA_FLAGS.CAN_BUTTON_STOP | EXTRA_FLAGS.USBLT_CAN_GENERATE_FILES |
					 EXTRA_FLAGS.USBLT_ADV_OPTIONS_1 | EXTRA_FLAGS.EXPANDED_DELAY_VALUES | EXTRA_FLAGS.CAN_HOLDOFF;
			}
			else
			{
				RevisionMajor = 2;
				DraveFenInfo.Version = ResourceStrings.GetString(3735);
				DraveFenInfo.ExtraFlags |= EXTRA_FLAGS.USBLT_CAN_GENERATE_FILES |
					 EXTRA_FLAGS.USBLT_ADV_OPTIONS_1 | EXTRA_FLAGS.CAN_HOLDOFF;
			}
		} // ApplyProductInfo

		/// <summary>
		/// Determines the lower temperature limit for SRIC8s by
		/// looking at the tag manufacture date.
		/// </summary>
		internal override ERROR_CODES Identify(ref ProductInfo DraveFenInfo)
		{
			bool customDateValid = false;
			// The decoded date is only used when the decoder reports it valid; otherwise the lower
			// limit stays at the SRIC default set in the constructor.
			DateTime manufactureDate = ByteConverter.GetDecodedManufactureDate(DraveFenInfo, ref customDateValid);
			DateTime riseTriggerDate = new DateTime(2018, 12, 31);
			if(customDateValid)
			{
				// Tags made before the trigger date get the TICT lower limit; a tag dated exactly
				// on the trigger date or later keeps the SRIC limit.
				if(manufactureDate < riseTriggerDate)
				{
					LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_TICT;
				}
			}
			// Always reports success, since identification here only adjusts the lower limit.
			return ERROR_CODES.SUCCESS;
		}

		#endregion Private Methods
	} // class LoggerProfileUsric8
} // namespace
