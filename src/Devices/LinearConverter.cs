using System.Linq;
using DraveFenIO = DraveFen.SDK.DraveFenIO;

namespace Devices
{
    /// <summary>
    /// Linear temperature channel: counts convert along the straight line through the first and
    /// last calibration point, extended past both.
    /// </summary>
    internal class LinearConverter : SensorEntry
    {
        internal override ushort ToAdc(double value, DraveFenIO.SENSOR_SCALE scale)
        {
            double fahrenheit = SensorMath.ConvertTemperature(value, scale, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, 3);
            return RoundToAdc(Interpolate(fahrenheit, EndTemperatures(), EndCounts(), true));
        }

        internal override double AdcToValue(ushort adc, DraveFenIO.SENSOR_SCALE scale)
        {
            return SensorMath.ConvertTemperature(Interpolate(adc, EndCounts(), EndTemperatures(), true), DraveFenIO.SENSOR_SCALE.FAHRENHEIT, scale, 3);
        }

        private double[] EndCounts()
        {
            return EndPoints().Select(i => (double)i.ADC).ToArray();
        }

        private double[] EndTemperatures()
        {
            return EndPoints().Select(i => i.Temperature).ToArray();
        }

        /// <summary>
        /// The first and last calibration point; one point, or none, when that is all there is.
        /// </summary>
        private System.Collections.Generic.IEnumerable<DraveFenIO.CalibrationItem> EndPoints()
        {
            return CalibrationItems.Where((item, index) => index == 0 || index == CalibrationItems.Count - 1);
        }
    }
}
