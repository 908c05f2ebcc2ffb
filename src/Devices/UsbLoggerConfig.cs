namespace Devices
{
    /// <summary>
    /// This class is an implementation of the Logger Interface and 
    /// performs all the communication with a Log Dravefen using the 
    /// the SDK
    /// </summary>
    internal class UsbLoggerConfig : TemperatureHumidityLogger {
        #region Constructors
        //Constructors
        /// <summary>
        /// Constructs a UsbLoggerConfig object. 
        /// </summary>
        internal UsbLoggerConfig()
        {
            PreInitialize();
            // Runs before the assignments below, so the model-specific values set here take
            // precedence over the defaults.
            InitializeDefaults();
            //Set the min logging interval to be
            //30 seconds
            MinLogInterval = 30 * 1000;
            //Generic install description string
            DeviceModel = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.USRIC;
            DeviceID = DraveFen.SDK.DraveFenIO.DEVICE_TYPE.UHAXO16;
            //Product name of Dravefen used in user messages.
            ProductName = ResourceStrings.GetString(3050);
            // 16320 minus 64 gives 16256, the usable buffer size.
            MaxBuffer = 16256; //(16320-64)
            MemorySize = 65536;
            LowerTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.LOWER_TEMP_LIMIT_SRIC;
            UpperTempLimit = DraveFen.SDK.DraveFenIO.TEMP_LIMITS.UPPER_TEMP_LIMIT_UTRIX;
        }
        #endregion

        #region Logger properties

        protected override bool SupportsBulkRead()
        {
            return true;
        }

        internal override DraveFen.SDK.DraveFenIO.START_METHOD GetStartMethod()
        {
            return DraveFen.SDK.DraveFenIO.START_METHOD.BUTTON | DraveFen.SDK.DraveFenIO.START_METHOD.DATE_TIME;
        }

        #endregion

        #region DraveFen Implementation Functions

        internal override bool IsValidRegister(byte register)
        {
            // A byte is never negative, so only register 0 is accepted; every other register
            // number is rejected.
            return (register <= 0);
        }

        protected override void ApplyProductInfo(ref DraveFen.SDK.DraveFenIO.ProductInfo productInfo)
        {
            //This method is called when the product info has been read
            
            //We use this oppertunity to see if the reported Device Flags
            //and ExtraFlags are correct
            RevisionMajor = 0; //Reset revision flag this will be changed in funciton.
            // Overwrites whatever version string the device reported, so the displayed version
            // always comes from the resource string, never from the device.
            productInfo.Version = ResourceStrings.GetString(3024);
            // Replaces the reported reading capacity with 16000, which fits within MaxBuffer
            // (16256).
            productInfo.NumReadingsConfig = 16000;

            productInfo.DeviceFlags |= DraveFen.SDK.DraveFenIO.DEVICE_FLAGS.LOGGING_CONTINUOUS;
            productInfo.ExtraFlags |= DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.REPLACEABLE_CELL | DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.CAN_BUTTON_STOP | DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.USBLT_CAN_GENERATE_FILES | DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.USBLT_ADV_OPTIONS_1 | DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.EXPANDED_DELAY_VALUES | DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.CAN_HOLDOFF;
            // Runs after the OR above, so LOGGER_IN_PROGRESS is always cleared even if the device
            // reported it set.
            productInfo.ExtraFlags &= ~DraveFen.SDK.DraveFenIO.EXTRA_FLAGS.LOGGER_IN_PROGRESS;
        }
        #endregion
    }
}
