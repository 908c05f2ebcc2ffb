using System;
using System.Collections.Generic;
using System.Linq;
using FTD2XX_NET;
using System.Windows.Forms;
using System.Management;
using DraveFenIO = DraveFen.SDK.DraveFenIO;

namespace Devices
{
    /// <summary>
    /// Base for calibrated channels. Readings through the device's conversion table are converted
    /// here; every other conversion and limit override returns zero, false or null until a
    /// subclass supplies real behavior.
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

        protected CalibrationBase()
        {
            CalibrationItems = new List<DraveFenIO.CalibrationItem>();
            CorrectionItems = new List<DraveFenIO.CorrectionItem>();
            Conversions = new DraveFenIO.ConversionSet();
        }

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

        /// <summary>
        /// Value at adc through the conversion table, held at the end values past its ends; without
        /// a table the channel's own conversion is used.
        /// </summary>
        internal override double AdcToUnits(ushort adc, DraveFenIO.SENSOR_SCALE scale)
        {
            if (Conversions.ConversionPoints.Count == 0)
                return AdcToValue(adc, scale);

            double value = Interpolate(adc, Conversions.ConversionPoints.Select(p => (double)p.ADCValue).ToArray(),
                Conversions.ConversionPoints.Select(p => p.Temperature).ToArray(), false);
            return SensorMath.ConvertTemperature(value, Conversions.ValueScale, scale, 3);
        }

        internal override double AdcToValue(ushort adc, DraveFenIO.SENSOR_SCALE scale)
        {
            return 0;
        }

        /// <summary>
        /// With check set the value comes in the device's raw units, eightieths of the channel's
        /// own scale (25 C gives 2000), whatever scale is asked for.
        /// </summary>
        internal override double AdcToUnitsChecked(ushort adc, DraveFenIO.SENSOR_SCALE scale, bool check = false)
        {
            if (check)
                return AdcToUnits(adc, SensorScale) * 80.0;
            return AdcToUnits(adc, scale);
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

        /// <summary>
        /// The conversion set under the name the later readers use.
        /// </summary>
        internal DraveFenIO.ConversionSet ConversionTable
        {
            get { return Conversions; }
        }

        /// <summary>
        /// The calibration points under the name the legacy firmware code uses.
        /// </summary>
        internal List<DraveFenIO.CalibrationItem> LegacyPoints
        {
            get { return CalibrationItems; }
        }

        internal double CalibratePoint(ushort adc, DraveFenIO.SENSOR_SCALE scale, bool check)
        {
            return AdcToUnitsChecked(adc, scale, check);
        }

        internal double CalibratePointMode2(ushort adc, DraveFenIO.SENSOR_SCALE scale)
        {
            return AdcToValue(adc, scale);
        }

        internal double CalibratePointMode2(ushort adc, DraveFenIO.SENSOR_SCALE scale, double temperature)
        {
            return AdcToValue(adc, scale, temperature);
        }

        internal ushort LookupAdcCount(double value, DraveFenIO.SENSOR_SCALE scale)
        {
            return ToAdc(value, scale);
        }

        internal virtual ushort ToRawValue(double value, DraveFenIO.SENSOR_SCALE scale)
        {
            return ToAdc(value, scale);
        }

        /// <summary>
        /// Fahrenheit at adc through the calibration points, the end segments extended past the
        /// first and last point.
        /// </summary>
        protected double PointTemperature(ushort adc)
        {
            return Interpolate(adc, CalibrationItems.Select(i => (double)i.ADC).ToArray(),
                CalibrationItems.Select(i => i.Temperature).ToArray(), true);
        }

        /// <summary>
        /// Inverse of PointTemperature: the count, unrounded, for a Fahrenheit value.
        /// </summary>
        protected double PointAdc(double fahrenheit)
        {
            return Interpolate(fahrenheit, CalibrationItems.Select(i => i.Temperature).ToArray(),
                CalibrationItems.Select(i => (double)i.ADC).ToArray(), true);
        }

        /// <summary>
        /// Rounds a computed count; results outside 0..65535 (and NaN) give 0, as in the fixed
        /// curves of the subclasses.
        /// </summary>
        protected static ushort RoundToAdc(double adc)
        {
            if (adc > 0 && adc < ushort.MaxValue)
                return Convert.ToUInt16(SensorMath.RoundToDigits(adc, 0));
            return 0;
        }

        /// <summary>
        /// Piecewise-linear y at x through the pairs (xs[i], ys[i]); xs may run up or down. Past
        /// the first or last pair the end segment is extended when extrapolate is set, otherwise
        /// the end y is held. One pair gives its y at every x, no pairs give NaN. For example,
        /// pairs (100, 200) and (300, 100) give 150 at x 200, and 50 at x 400 when extrapolating.
        /// </summary>
        protected static double Interpolate(double x, double[] xs, double[] ys, bool extrapolate)
        {
            if (xs.Length == 0)
                return double.NaN;
            if (xs.Length == 1)
                return ys[0];

            int last = xs.Length - 1;
            bool ascending = xs[last] > xs[0];
            int segment = 0;

            if (ascending ? x <= xs[0] : x >= xs[0])
            {
                if (!extrapolate)
                    return ys[0];
            }
            else if (ascending ? x >= xs[last] : x <= xs[last])
            {
                if (!extrapolate)
                    return ys[last];
                segment = last - 1;
            }
            else
            {
                while (segment < last - 1 && !(x >= Math.Min(xs[segment], xs[segment + 1]) && x <= Math.Max(xs[segment], xs[segment + 1])))
                    segment++;
            }

            // Two pairs with the same x have no slope; the first of them is taken.
            if (xs[segment + 1] == xs[segment])
                return ys[segment];

            return ys[segment] + (ys[segment + 1] - ys[segment]) * (x - xs[segment]) / (xs[segment + 1] - xs[segment]);
        }

    }
}
