using System.Collections.Generic;
using FTD2XX_NET;
using System.Windows.Forms;
using System.Management;
using DraveFenIO = DraveFen.SDK.DraveFenIO;

namespace Devices
{
    /// <summary>
    /// Default no-op base for calibrated channels; every conversion and limit override here returns
    /// zero, false or null until a subclass supplies real behavior.
    /// </summary>
    internal abstract class CalibrationBase : SensorBase
    {
        /// <summary>
        /// Factory calibration entries; derived code tests Count, so this must be assigned before
        /// any conversion runs.
        /// </summary>
        internal List<DraveFenIO.CalibrationItem> CalibrationItems;
        internal List<DraveFenIO.CorrectionItem> CorrectionItems;
        internal DraveFenIO.ConversionSet Conversions;

        private byte calVersion;
        private byte tableId;

        private DraveFenIO.SENSOR_TYPE sensorType;
        /// <summary>
        /// Raw count bounds of the sensor range; the temperature and humidity subclasses set these
        /// to 0 and 16383 in InitializeLimits.
        /// </summary>
        private ushort upperLimitAdc;
        private ushort lowerLimitAdc;
        private ushort upperAlertAdc;
        private ushort lowerAlertAdc;
        private double upperLimit;
        private double lowerLimit;
        private DraveFenIO.SENSOR_SCALE sensorScale;

        protected CalibrationBase() { }

        internal byte CalVersion
        {
            get { return calVersion; }
            set { calVersion = value; }
        }

        internal byte TableID
        {
            get { return tableId; }
            set { tableId = value; }
        }

        internal DraveFenIO.SENSOR_TYPE SensorType
        {
            get { return sensorType; }
            set { sensorType = value; }
        }

        internal ushort UpperLimitADC
        {
            get { return upperLimitAdc; }
            set { upperLimitAdc = value; }
        }

        internal ushort LowerLimitADC
        {
            get { return lowerLimitAdc; }
            set { lowerLimitAdc = value; }
        }
        internal ushort UpperAlertADC
        {
            get { return upperAlertAdc; }
            set { upperAlertAdc = value; }
        }
        internal ushort LowerAlertADC
        {
            get { return lowerAlertAdc; }
            set { lowerAlertAdc = value; }
        }

        internal double UpperLimit
        {
            get { return upperLimit; }
            set { upperLimit = value; }
        }

        internal double LowerLimit
        {
            get { return lowerLimit; }
            set { lowerLimit = value; }
        }

        internal DraveFenIO.SENSOR_SCALE SensorScale
        {
            get { return sensorScale; }
            set { sensorScale = value; }
        }

        /// <summary>
        /// Returns 0 so callers that skip a type check get a zero count rather than an exception.
        /// </summary>
        internal override ushort ToAdc(double value, DraveFenIO.SENSOR_SCALE scale)
        {
            return 0;
        }

        internal override ushort ToAdc(double value, DraveFenIO.SENSOR_SCALE scale, double temperature)
        {
            return 0;
        }

        /// <summary>
        /// False signals that no limits were set; subclasses that own a range return true.
        /// </summary>
        internal override bool InitializeLimits()
        {
            return false;
        }

        internal virtual void ApplyProductCalibration(DraveFenIO.ProductCalibration calibration)
        {

        }

        internal virtual byte GetTableId()
        {
            return 0;
        }

        internal override double AdcToUnits(ushort adc, DraveFenIO.SENSOR_SCALE scale)
        {
            return 0;
        }

        internal override double AdcToValue(ushort adc, DraveFenIO.SENSOR_SCALE scale)
        {
            return 0;
        }

        internal override double AdcToUnitsChecked(ushort adc, DraveFenIO.SENSOR_SCALE scale, bool check = false)
        {
            return 0;
        }

        internal override double AdcToValue(ushort adc, DraveFenIO.SENSOR_SCALE scale, double temperature)
        {
            return 0;
        }

        /// <summary>
        /// Leaves lower and upper untouched and returns false, so callers must check the result
        /// before using them.
        /// </summary>
        internal override bool GetLimits(ref double lower, ref double upper)
        {
            return false;
        }

        internal override bool SetCorrection(ushort adc, byte itemIndex, ushort correctionAdc = 0, short multiplier = 1)
        {
            return false;
        }

        internal override bool ValidateValue(double value, ushort adc, DraveFenIO.SENSOR_SCALE scale = DraveFenIO.SENSOR_SCALE.USERDEFINED)
        {
            return false;
        }

        /// <summary>
        /// Null here means the channel has no humidity tables; only humidity calibrations return an
        /// array.
        /// </summary>
        internal virtual DraveFenIO.HumidityTable[] GetTables()
        {
            return null;
        }

        protected virtual void Initialize()
        {

        }

    }
}
