using System;
using DraveFen.SDK;
using DraveFen.SDK.DraveFenIO;
using System.Text;

namespace Devices
{
	//This class describes a USB reusable TREX Temp Rise Indicator XL
	internal class LoggerProfileUtrix16 : AlertSettingsMapper
	{
		#region C-  -  -  Constructors

		/// <summary>
		/// Constructor for this class.  Sets all products specific variables. This 
		/// variant provides for operation as a "mark-iii" product
		/// </summary>
		internal LoggerProfileUtrix16(bool isMarkIII)
		{
			// Base defaults must be set first so the product values below override them.
			PreInitialize();
			InitializeDefaults();

			// Minimum logging interval in milliseconds, so 30000 is thirty seconds.
			MinLogInterval = 30000;
			DeviceModel = DEVICE_TYPE.USRIC;
			DeviceID = DEVICE_TYPE.UTRIX16;

			ProductName = ResourceStrings.GetString(3744);
			MaxBuffer = 16256;
			MemorySize = 32 * 1024;
			LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
			UpperTempLimit = TEMP_LIMITS.UPPER_TEMP_LIMIT_UTRIX;

			// The mark-iii variant keeps the same product name and limits; only DeviceID changes,
			// and ApplyProductInfo branches on it.
			if (isMarkIII)
			{
				DeviceID = DEVICE_TYPE.UTRIX16M;
				ProductName = ResourceStrings.GetString(3744);
			}

		} // constructor

		#endregion C-  -  -  Constructors

		#region P-  -  -  Public Methods		

		protected override bool SupportsBulkRead()
		{
			return true;
		}

		internal override bool IsValidRegister(byte DeviceType)
		{
			// Register values 0, 1 and 2 are accepted; any higher byte is rejected.
			return (DeviceType <= 2);
		}

        protected override void ApplyProductInfo(ref ProductInfo DraveFenInfo)
		{
			// Continuous logging and 16000 readings apply to both hardware variants, so they are
			// set before branching.
			DraveFenInfo.DeviceFlags |= DEVICE_FLAGS.LOGGING_CONTINUOUS;	// this device uses continuous logging and has a larger log memory
            DraveFenInfo.NumReadingsConfig = 16000;

            // mk-iii hardware
            if (DeviceID == DEVICE_TYPE.UTRIX16M)
			{
				RevisionMajor = 6;
				DraveFenInfo.Version = ResourceStrings.GetString(3533);
				// Only mark-iii hardware gets button stop and expanded delay values, and reports
				// revision 6 rather than 2.
				DraveFenInfo.ExtraFlags |=
								EXTRA_FLAGS.CAN_BUTTON_STOP | EXTRA_FLAGS.USBLT_CAN_GENERATE_FILES |
								EXTRA_FLAGS.USBLT_ADV_OPTIONS_1 | EXTRA_FLAGS.EXPANDED_DELAY_VALUES |
								EXTRA_FLAGS.CAN_HOLDOFF;
			}
			else        // mk2
			{
				RevisionMajor = 2;
				DraveFenInfo.Version = ResourceStrings.GetString(3735);
				DraveFenInfo.ExtraFlags |=
				  EXTRA_FLAGS.USBLT_CAN_GENERATE_FILES | EXTRA_FLAGS.USBLT_ADV_OPTIONS_1 | EXTRA_FLAGS.CAN_HOLDOFF;
			}
		} // ApplyProductInfo

		/// <summary>
		/// Determines the lower temperature limit for UTRIX16s by
		/// looking at the tag manufacture date.
		/// </summary>
		internal override ERROR_CODES Identify(ref ProductInfo DraveFenInfo)
		{
			bool customDateValid = false;
			// The decoded date only matters when the decoder marks it valid; otherwise the SRIC
			// lower limit from the constructor stays.
			DateTime manufactureDate = ByteConverter.GetDecodedManufactureDate(DraveFenInfo, ref customDateValid);
			DateTime riseTriggerDate = new DateTime(2018, 12, 31);
			if(customDateValid)
			{
				// Tags made before the trigger date get the TICT lower limit; those dated on or
				// after it keep the SRIC limit.
				if(manufactureDate < riseTriggerDate)
				{
					LowerTempLimit = TEMP_LIMITS.LOWER_TEMP_LIMIT_TICT;
				}
			}
			// Always succeeds; this step only adjusts the lower limit.
			return ERROR_CODES.SUCCESS;
		}
		#endregion P-  -  -  Public Methods
	} // class LoggerProfileUtrix16
} // namespace
