using DraveFenIO = DraveFen.SDK.DraveFenIO;

namespace Devices
{
    /// <summary>
    /// Plain temperature channel: counts convert piecewise-linearly through the Fahrenheit
    /// calibration points, without corrections.
    /// </summary>
    internal class SensorEntry : CalibrationBase
    {
        internal SensorEntry()
        {
            SensorType = DraveFenIO.SENSOR_TYPE.TEMPERATURE;
            SensorScale = DraveFenIO.SENSOR_SCALE.CELSIUS;
        }

        internal override ushort ToAdc(double value, DraveFenIO.SENSOR_SCALE scale)
        {
            return RoundToAdc(PointAdc(SensorMath.ConvertTemperature(value, scale, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3)));
        }

        internal override double AdcToValue(ushort adc, DraveFenIO.SENSOR_SCALE scale)
        {
            return SensorMath.ConvertTemperature(PointTemperature(adc), DraveFenIO.SENSOR_SCALE.FAHRENHEIT, scale, 3);
        }

        /// <summary>
        /// The ADC limits are the counts of the first and last calibration point, which run in
        /// ascending count; false when fewer than two points leave no range to convert.
        /// </summary>
        internal override bool InitializeLimits()
        {
            if (CalibrationItems.Count < 2)
                return false;

            LowerLimitADC = CalibrationItems[0].ADC;
            UpperLimitADC = CalibrationItems[CalibrationItems.Count - 1].ADC;
            return true;
        }
    }
}
