/*
 * Checks SensorMath's scale conversions and raw-word helpers against hand-worked values, each with
 * an exact equality.
 */
using Devices;
using DraveFen.SDK.DraveFenIO;
using Xunit;

namespace DraveFenIO.Tests
{
    public class SensorMathTests
    {
        [Fact]
        public void ConvertsBetweenScalesAsTheWorkedExamplesState()
        {
            // 25 °C is 25 × 9/5 + 32 = 77 °F, and Kelvin adds 273.15.
            Assert.Equal(77.0, SensorMath.ConvertTemperature(25.0, SENSOR_SCALE.CELSIUS, SENSOR_SCALE.FAHRENHEIT));
            Assert.Equal(298.15, SensorMath.ConvertTemperature(25.0, SENSOR_SCALE.CELSIUS, SENSOR_SCALE.KELVIN));
            // 212 °F is (212 − 32) × 5/9 = 100 °C, so 373.15 K.
            Assert.Equal(373.15, SensorMath.ConvertTemperature(212.0, SENSOR_SCALE.FAHRENHEIT, SENSOR_SCALE.KELVIN));
            Assert.Equal(25.0, SensorMath.ConvertTemperature(298.15, SENSOR_SCALE.KELVIN, SENSOR_SCALE.CELSIUS));
            // Humidity is only rounded, whatever scale is asked for.
            Assert.Equal(45.123, SensorMath.ConvertTemperature(45.12345, SENSOR_SCALE.HUMIDITY, SENSOR_SCALE.FAHRENHEIT));
        }

        [Fact]
        public void DecodesRawWordsAndTruncatesTowardZero()
        {
            // Words read as 16-bit two's complement: 65535 − 65536 = −1 and 65000 − 65536 = −536;
            // 1234 is below 32768 and stays positive.
            Assert.Equal(-1.0, SensorMath.DecodeTwosComplement(65535));
            Assert.Equal(-536.0, SensorMath.DecodeTwosComplement(65000));
            Assert.Equal(1234.0, SensorMath.DecodeTwosComplement(1234));
            // Truncation, not rounding: −1.23456 gives −1.234, where rounding would give −1.235.
            Assert.Equal(-1.234, SensorMath.TruncateToDigits(-1.23456, 3));
            Assert.Equal(1.234, SensorMath.TruncateToDigits(1.23456, 3));
            Assert.Equal(8.0, SensorMath.AbsoluteDifference(-3, 5));
        }
    }
}
