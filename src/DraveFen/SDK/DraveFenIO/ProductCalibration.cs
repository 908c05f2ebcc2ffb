namespace DraveFen.SDK.DraveFenIO
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections.Generic;

    /// <summary>
    /// Calibration and Conversion Information about the device.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class ProductCalibration
    {
        private CALIBRATION_FLAGS calibrationflags;
        private UInt16 firmwareversion;
        private UInt16 installkey;
        private UInt16 installkeyhumidity;
        private UInt16 adccalcount;
        private UInt16 conversioncalcount;
        private double humiditycaltemp1;
        private double humiditycaltemp2;
        private DateTime calibrationdate;
        private DateTime humcalibrationdate;
        private byte tablecontrol;
        private byte calversion;
        private byte humcalversion;
        private byte battcaltempco;
        private byte battcalcount;
        private SENSOR_SCALE calibrationscale;
        private SENSOR_SCALE humcaltempscale;
        private SENSOR_SCALE conversionscale;
        private SENSOR_SCALE correctionscale;
        /// <summary>
        /// Array of CalibrationItem objects describing the temperature calibration.
        /// </summary>
        public List<CalibrationItem> CalSetTemperature;
        /// <summary>
        /// Array of CalibrationItem objects describing the 1-point humidity calibrtion.
        /// </summary>
        public List<CalibrationItem> CalSetHumidity1;
        /// <summary>
        /// Array of CalibrationItem objects describing the 2-point humidity calibration.
        /// </summary>
        public List<CalibrationItem> CalSetHumidity2;
        /// <summary>
        /// Array of CorrectionItem objects describing battery temperature corrections.
        /// </summary>
        public List<CorrectionItem> CorrectionsTemperature;
        /// <summary>
        /// A conversion set containing temperature conversion information.
        /// </summary>
        public ConversionSet ConversionSet;


        /// <summary>
        /// Default Constructor
        /// </summary>
        public ProductCalibration()
        {
            // Calibration, humidity-calibration and correction scales default to Fahrenheit, while
            // the conversion scale defaults to Celsius; values must be read in the scale stored
            // alongside them.
            firmwareversion = 0;
            calibrationflags = CALIBRATION_FLAGS.NONE;
            installkey = 0;
            installkeyhumidity = 0;
            adccalcount = 0;
            conversioncalcount = 0;
            humiditycaltemp1 = 0;
            humiditycaltemp2 = 0;
            calibrationdate = DateTime.MinValue;
            humcalibrationdate = DateTime.MinValue;
            tablecontrol = 0;
            calversion = 0;
            humcalversion = 0;
            battcaltempco = 0;
            battcalcount = 0;
            calibrationscale = SENSOR_SCALE.FAHRENHEIT;
            humcaltempscale = SENSOR_SCALE.FAHRENHEIT;
            conversionscale = SENSOR_SCALE.CELSIUS;
            correctionscale = SENSOR_SCALE.FAHRENHEIT;
            // The lists and the ConversionSet are created here, so they are never null after
            // construction.
            CalSetTemperature = new List<CalibrationItem>();
            CalSetHumidity1 = new List<CalibrationItem>();
            CalSetHumidity2 = new List<CalibrationItem>();
            CorrectionsTemperature = new List<CorrectionItem>();
            ConversionSet = new ConversionSet();


        }

        /// <summary>
        /// Flags describing the calibration.
        /// </summary>
        public CALIBRATION_FLAGS CalibrationFlags
        {
            set { calibrationflags = value; }
            get { return calibrationflags; }
        }

        /// <summary>
        /// Firmware Version of the device.
        /// </summary>
        public UInt16 FirmwareVersion
        {
            set { firmwareversion = value; }
            get { return firmwareversion; }
        }


        /// <summary>
        /// Installation key tied to the serial number of the device.
        /// </summary>
        public UInt16 InstallKey
        {
            set { installkey = value; }
            get { return installkey; }
        }

        /// <summary>
        /// Humidity Installation key.
        /// </summary>
        public UInt16 InstallKeyHumidity
        {
            set { installkeyhumidity = value; }
            get { return installkeyhumidity; }
        }

        /// <summary>
        /// Number of calibration items.
        /// </summary>
        public UInt16 ADCCalCount
        {
            // Not kept in step with CalSetTemperature.Count; it is set on its own.
            set { adccalcount = value; }
            get { return adccalcount; }
        }

        /// <summary>
        /// Checksum of conversion items (ADC/Temp pairs).
        /// </summary>
        public UInt16 ConversionCalCount
        {
            // Despite its name, this holds a checksum of the conversion pairs according to its
            // summary.
            set { conversioncalcount = value; }
            get { return conversioncalcount; }
        }

        /// <summary>
        /// Humidity Calibration Temperature 1.
        /// </summary>
        public double HumidityCalTemp1
        {
            set { humiditycaltemp1 = value; }
            get { return humiditycaltemp1; }
        }

        /// <summary>
        /// Humidity Calibration Temperature 2.
        /// </summary>
        public double HumidityCalTemp2
        {
            set { humiditycaltemp2 = value; }
            get { return humiditycaltemp2; }
        }

        /// <summary>
        /// Temperature Calibration Date.
        /// </summary>
        public DateTime CalibrationDate
        {
            set { calibrationdate = value; }
            get { return calibrationdate; }
        }

        /// <summary>
        /// Humidity Calibration Date.
        /// </summary>
        public DateTime HumCalibrationDate
        {
            set { humcalibrationdate = value; }
            get { return humcalibrationdate; }
        }

        /// <summary>
        /// ADC Digitization table used.
        /// </summary>
        public byte TableControl
        {
            // Its meaning comes from the device, and it is stored unchecked.
            set { tablecontrol = value; }
            get { return tablecontrol; }
        }

        /// <summary>
        /// Temperature Calibration Version
        /// </summary>
        public byte CalVersion
        {
            set { calversion = value; }
            get { return calversion; }
        }

        /// <summary>
        /// Humidity Calibration Version
        /// </summary>
        public byte HumCalVersion
        {
            set { humcalversion = value; }
            get { return humcalversion; }
        }

        /// <summary>
        /// Temperature Coef used to correct the battery temperature.
        /// </summary>
        public byte BattCalTempco
        {
            // A byte, so the value lies between 0 and 255.
            set { battcaltempco = value; }
            get { return battcaltempco; }
        }

        /// <summary>
        /// Number of calibration values containing data.
        /// </summary>
        public byte BattCalCount
        {
            // Tells how many entries of the battery correction data hold values, not the list
            // capacity.
            set { battcalcount = value; }
            get { return battcalcount; }
        }

        /// <summary>
        /// Calibration Scale
        /// </summary>
        public SENSOR_SCALE CalibrationScale
        {
            set { calibrationscale = value; }
            get { return calibrationscale; }
        }


        /// <summary>
        /// Humidity Calibration Temperature Scale
        /// </summary>
        public SENSOR_SCALE HumCalTempScale
        {
            set { humcaltempscale = value; }
            get { return humcaltempscale; }
        }


        /// <summary>
        /// Scale for all conversions.
        /// </summary>
        public SENSOR_SCALE ConversionScale
        {
            set { conversionscale = value; }
            get { return conversionscale; }
        }

        /// <summary>
        /// Scale for all temperature corrections.
        /// </summary>
        public SENSOR_SCALE CorrectionScale
        {
            set { correctionscale = value; }
            get { return correctionscale; }
        }

    }
}
