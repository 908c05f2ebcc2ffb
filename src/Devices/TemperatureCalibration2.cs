/*
 * Converts a temperature channel's counts with a fixed quadratic curve, Celsius = 0.01·count -
 * 0.00000002·(count - 7000)² - 39.6, so count 7000 gives 30.4 C. Readings pass through Fahrenheit
 * so that ApplyCorrections can adjust them before the requested scale is produced. ToAdc inverts
 * the curve in closed form unless calibration items exist. GetLimits reports the limit counts
 * through the same curve.
 */
using System;
using FTD2XX_NET;
using System.Windows.Forms;
using DraveFenIO = DraveFen.SDK.DraveFenIO;

namespace Devices
{
    internal class TemperatureCalibration2 : CurveCalibration
    {
        internal TemperatureCalibration2()
        {
            #region

            CurveParamA = 0;
            CurveParamB = 0;

            SensorType = DraveFenIO.SENSOR_TYPE.TEMPERATURE;
            SensorScale = DraveFenIO.SENSOR_SCALE.CELSIUS;

            CalculateCurve();

            #endregion
        }

        #region 
        internal override ushort ToAdc(double value, DraveFenIO.SENSOR_SCALE scale)
        {
            double ctemp;

            if (CalibrationItems.Count == 0)
            {
                // Closed-form inverse of the uncorrected curve: 30.4 C gives 257000 -
                // 25000000·0.00999998, about 7000. Results not strictly between 0 and 16383 give
                // 0.
                ctemp = 257000 - 25000000 * Math.Sqrt(0.000105678 - ((40.58 + SensorMath.ConvertTemperature(value, scale, DraveFenIO.SENSOR_SCALE.CELSIUS, 3)) * 0.00000008));
                if (ctemp > 0 && ctemp < 16383)
                    return Convert.ToUInt16(SensorMath.RoundToDigits(ctemp, 0));
                else
                    return 0;
            }
            else
                return base.ToAdc(value, scale);
        }

        internal override double AdcToValue(ushort adc, DraveFenIO.SENSOR_SCALE scale)
        {
            double temperature = SensorMath.ConvertTemperature(0.01 * Convert.ToDouble(adc) - 0.00000002 * Math.Pow(Convert.ToDouble(Convert.ToInt32(adc) - 7000), 2) - 39.6, DraveFenIO.SENSOR_SCALE.CELSIUS, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3);
            temperature = ApplyCorrections(temperature, false);
            temperature = SensorMath.ConvertTemperature(temperature, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, scale, 3);
            return temperature;

        }
        internal override bool InitializeLimits()
        {
            LowerLimitADC = 0;
            UpperLimitADC = 16383;
            return true;

        }

        internal override bool GetLimits(ref double lower, ref double upper)
        {
            // Limits come back in Fahrenheit whatever the channel's scale, and ApplyCorrections is
            // not applied. Count 0 gives -40.58 C, which is -40.844 F.
            lower = SensorMath.ConvertTemperature(0.01 * LowerLimitADC - 0.00000002 * Math.Pow((LowerLimitADC - 7000), 2) - 39.6, DraveFenIO.SENSOR_SCALE.CELSIUS, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3);
            upper = SensorMath.ConvertTemperature(0.01 * UpperLimitADC - 0.00000002 * Math.Pow((UpperLimitADC - 7000), 2) - 39.6, DraveFenIO.SENSOR_SCALE.CELSIUS, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3);
            return true;
        }
        #endregion
    }
}
