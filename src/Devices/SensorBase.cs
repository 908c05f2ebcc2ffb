using DraveFenIO = DraveFen.SDK.DraveFenIO;

namespace Devices
{
    /// <summary>
    /// Conversion contract of a sensor channel: ADC counts to values in a scale and back, and the
    /// count and value limits of its range.
    /// </summary>
    internal abstract class SensorBase
    {
        internal abstract ushort ToAdc(double value, DraveFenIO.SENSOR_SCALE scale);

        internal abstract ushort ToAdc(double value, DraveFenIO.SENSOR_SCALE scale, double temperature);

        internal abstract bool InitializeLimits();

        internal abstract double AdcToUnits(ushort adc, DraveFenIO.SENSOR_SCALE scale);

        internal abstract double AdcToValue(ushort adc, DraveFenIO.SENSOR_SCALE scale);

        internal abstract double AdcToValue(ushort adc, DraveFenIO.SENSOR_SCALE scale, double temperature);

        internal abstract double AdcToUnitsChecked(ushort adc, DraveFenIO.SENSOR_SCALE scale, bool check = false);

        internal abstract bool GetLimits(ref double lower, ref double upper);

        internal abstract bool SetCorrection(ushort adc, byte itemIndex, ushort correctionAdc = 0, short multiplier = 1);

        internal abstract bool ValidateValue(double value, ushort adc, DraveFenIO.SENSOR_SCALE scale = DraveFenIO.SENSOR_SCALE.USERDEFINED);
    }
}
