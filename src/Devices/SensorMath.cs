/*
 * Helpers for sensor readings: temperature conversion between Celsius, Fahrenheit and Kelvin,
 * decoding a raw 16-bit word as a signed number, the distance between two values, and truncation
 * toward zero. The methods share no state. ConvertTemperature sends every result, converted or
 * not, through RoundToDigits.
 */
using System;
namespace Devices
{
    internal static class SensorMath
    {
        internal static double ConvertTemperature(double value, DraveFen.SDK.DraveFenIO.SENSOR_SCALE fromScale, DraveFen.SDK.DraveFenIO.SENSOR_SCALE toScale, short digits = 3)
        {
            // Humidity readings are never converted, only rounded, whatever toScale asks for.
            if (fromScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.HUMIDITY)
            {
                return RoundToDigits(value,
                    digits);
            }

            if (fromScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS)
            {
                if (toScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT)
                {
                    // For example, 20 Celsius gives 20*1.8 + 32 = 68 Fahrenheit.
                    return RoundToDigits(value*1.8 + 32.0,
                        digits);
                }

                if (toScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.KELVIN)
                {
                    return RoundToDigits(value + 273.15,
                        digits);
                }

                // A target equal to the source, or any other scale, falls through to plain
                // rounding.
                return RoundToDigits(value,
                    digits);
            }

            if (fromScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT)
            {
                if (toScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS)
                {
                    return RoundToDigits((value - 32.0)/1.8,
                        digits);
                }

                if (toScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.KELVIN)
                {
                    return RoundToDigits((value - 32.0)/1.8 + 273.15,
                        digits);
                }

                return RoundToDigits(value,
                    digits);
            }

            if (fromScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.KELVIN)
            {
                if (toScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.CELSIUS)
                {
                    return RoundToDigits(value - 273.15,
                        digits);
                }

                if (toScale == DraveFen.SDK.DraveFenIO.SENSOR_SCALE.FAHRENHEIT)
                {
                    return RoundToDigits(
                        (value - 273.15)*1.8 + 32.0,
                        digits);
                }

                return RoundToDigits(value,
                    digits);
            }

            // A source scale outside the four handled above passes the value through with rounding
            // only.
            return
                    RoundToDigits(value,
                    digits);
        }

        internal static double RoundToDigits(double value, short digits)
        {
            // Math.Round uses midpoint-to-even rounding here, so 2.5 with 0 digits gives 2. It
            // throws ArgumentOutOfRangeException when digits is outside 0 to 15.
            return Math.Round(value, digits);
        }

        internal static double DecodeTwosComplement(ushort value)
        {
            double b = value;

            // Above this bound the word is read as negative. Flipping all 16 bits, adding one and
            // negating gives the signed value, so 65535 becomes 0, then 1, then -1.
            if (value > 32768)
            {
                b = value ^ 65535;
                b += 1;
                b *= -1;
            }

            return b;
        }

        internal static double AbsoluteDifference(double first,
            double second)
        {
            double b;

            // Each sign case yields |first - second|, so -3 and 5 give 3 + 5 = 8.
            if (first < 0)
            {
                if (second < 0)
                {
                    b = Math.Abs(first) > Math.Abs(second)
                            ? Math.Abs(first) - Math.Abs(second)
                            : Math.Abs(second) - Math.Abs(first);
                    return b;
                }

                b = Math.Abs(first) + second;
            }
            else
            {
                if (second > 0)
                {
                    b = first > second
                            ? first - second
                            : second - first;
                    return b;
                }

                b = first + Math.Abs(second);
            }

            return b;
        }

        internal static double TruncateToDigits(double value, short digits)
        {
            if (digits > 0)
            {
                // Scaling first means the integer cast drops only the extra digits, so 3.14159
                // with 2 digits becomes 314.159, then 314, then 3.14. When digits is zero or
                // below, the value is truncated to a whole number.
                value = value*Math.Pow(10, digits);
            }

            double b;

            // Floor for non-negative values and Ceiling for negative ones both move toward zero,
            // so -2.7 becomes -2.
            if (value >= 0)
            {
                b = (long) Math.Floor(value);
            }
            else
            {
                b = (long) Math.Ceiling(value);
            }

            if (digits > 0)
            {
                b = b/Math.Pow(10, digits);
            }

            return b;
        }
    }
}
