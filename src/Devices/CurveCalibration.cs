using System;
using System.Linq;
using DraveFenIO = DraveFen.SDK.DraveFenIO;

namespace Devices
{
    /// <summary>
    /// Temperature channel converted through its Fahrenheit calibration points, or, with fewer
    /// than two points, through the curve 1/T = A + B*ln(adc) (T in kelvin), with the correction
    /// items applied in Fahrenheit.
    /// </summary>
    internal abstract class CurveCalibration : CalibrationBase
    {
        private double curveParamA;
        private double curveParamB;

        internal double CurveParamA
        {
            get { return curveParamA; }
            set { curveParamA = value; }
        }

        internal double CurveParamB
        {
            get { return curveParamB; }
            set { curveParamB = value; }
        }

        /// <summary>
        /// Runs once the curve parameters and type are set.
        /// </summary>
        internal void InitializeCurve()
        {
            InitializeLimits();
        }

        internal void CalculateCurve()
        {
            InitializeCurve();
        }

        internal override bool InitializeLimits()
        {
            LowerLimitADC = 0;
            UpperLimitADC = 16383;
            return true;
        }

        /// <summary>
        /// Adds the correction for value, interpolated between the correction items by temperature
        /// and held at the end corrections; remove subtracts it instead, undoing the correction.
        /// For example, items (32, 0.5) and (212, -0.5) add 0 at 122 F. No items leave value as it
        /// is.
        /// </summary>
        internal double ApplyCurve(double value, bool remove)
        {
            if (CorrectionItems.Count == 0)
                return value;

            double correction = Interpolate(value, CorrectionItems.Select(c => c.Temperature).ToArray(),
                CorrectionItems.Select(c => c.Correction).ToArray(), false);
            return remove ? value - correction : value + correction;
        }

        internal double ApplyCorrections(double value, bool remove)
        {
            return ApplyCurve(value, remove);
        }

        internal override ushort ToAdc(double value, DraveFenIO.SENSOR_SCALE scale)
        {
            return ToRawValue(value, scale);
        }

        internal override ushort ToRawValue(double value, DraveFenIO.SENSOR_SCALE scale)
        {
            double fahrenheit = ApplyCurve(SensorMath.ConvertTemperature(value, scale, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3), true);

            if (CalibrationItems.Count > 1)
                return RoundToAdc(PointAdc(fahrenheit));

            double kelvin = SensorMath.ConvertTemperature(fahrenheit, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, DraveFenIO.SENSOR_SCALE.KELVIN, 3);
            return RoundToAdc(Math.Exp((1.0 / kelvin - CurveParamA) / CurveParamB));
        }

        internal override double AdcToValue(ushort adc, DraveFenIO.SENSOR_SCALE scale)
        {
            return FromRawValue(adc, scale);
        }

        internal virtual double FromRawValue(ushort rawValue, DraveFenIO.SENSOR_SCALE scale)
        {
            double fahrenheit;

            if (CalibrationItems.Count > 1)
                fahrenheit = PointTemperature(rawValue);
            else
                fahrenheit = SensorMath.ConvertTemperature(1.0 / (CurveParamA + CurveParamB * Math.Log(rawValue)), DraveFenIO.SENSOR_SCALE.KELVIN, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3);

            return SensorMath.ConvertTemperature(ApplyCurve(fahrenheit, false), DraveFenIO.SENSOR_SCALE.FAHRENHEIT, scale, 3);
        }

        internal override bool GetLimits(ref double lower, ref double upper)
        {
            return GetRange(ref lower, ref upper);
        }

        /// <summary>
        /// Celsius values at the two ADC limits, the smaller as lower, since a higher count may be
        /// the colder end.
        /// </summary>
        internal virtual bool GetRange(ref double lower, ref double upper)
        {
            double first = FromRawValue(LowerLimitADC, DraveFenIO.SENSOR_SCALE.CELSIUS);
            double last = FromRawValue(UpperLimitADC, DraveFenIO.SENSOR_SCALE.CELSIUS);
            lower = Math.Min(first, last);
            upper = Math.Max(first, last);
            return true;
        }
    }
}
