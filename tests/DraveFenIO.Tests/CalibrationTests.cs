using System.Collections.Generic;
using Devices;
using DraveFen.SDK.DraveFenIO;
using Xunit;

namespace DraveFenIO.Tests
{
    public class CalibrationTests
    {
        /// <summary>
        /// Three points as the readers load them: ADC ascending, Fahrenheit descending
        /// (100 C, 50 C, 0 C); the middle one off the straight line through the ends.
        /// </summary>
        private static void AddPoints(CalibrationBase calibration, short middle = 1220)
        {
            calibration.CalibrationItems.Add(new CalibrationItem(1000, 2120, 212.0));
            calibration.CalibrationItems.Add(new CalibrationItem(3000, middle, middle / 10.0));
            calibration.CalibrationItems.Add(new CalibrationItem(5000, 320, 32.0));
        }

        private static CalibrationBase WithTable(CalibrationBase calibration)
        {
            calibration.ConversionTable.ValueScale = SENSOR_SCALE.CELSIUS;
            calibration.ConversionTable.ConversionPoints.Add(new ConversionPoint(100.0, 1000));
            calibration.ConversionTable.ConversionPoints.Add(new ConversionPoint(50.0, 3000));
            calibration.ConversionTable.ConversionPoints.Add(new ConversionPoint(0.0, 5000));
            return calibration;
        }

        [Fact]
        public void AdcConvertsThroughTheCalibrationPointsAndBack()
        {
            SensorEntry entry = new SensorEntry();
            AddPoints(entry);

            // Between points, at the points, and past the last point the end segment goes on.
            Assert.Equal(75.0, entry.AdcToValue(2000, SENSOR_SCALE.CELSIUS));
            Assert.Equal(100.0, entry.AdcToValue(1000, SENSOR_SCALE.CELSIUS));
            Assert.Equal(0.0, entry.AdcToValue(5000, SENSOR_SCALE.CELSIUS));
            Assert.Equal(-25.0, entry.AdcToValue(6000, SENSOR_SCALE.CELSIUS));

            // Back to counts under all three names the readers use.
            Assert.Equal(2000, entry.ToAdc(75.0, SENSOR_SCALE.CELSIUS));
            Assert.Equal(6000, entry.ToRawValue(-25.0, SENSOR_SCALE.CELSIUS));
            Assert.Equal(4000, entry.LookupAdcCount(25.0, SENSOR_SCALE.CELSIUS));

            // The ADC limits follow the end points.
            Assert.True(entry.InitializeLimits());
            Assert.Equal(1000, entry.LowerLimitADC);
            Assert.Equal(5000, entry.UpperLimitADC);
        }

        [Fact]
        public void LinearConverterFollowsTheLineThroughTheEndPointsOnly()
        {
            SensorEntry entry = new SensorEntry();
            LinearConverter linear = new LinearConverter();
            AddPoints(entry, 1000);
            AddPoints(linear, 1000);

            // The middle point (3000, 100 F) bends the piecewise curve but not the line.
            Assert.Equal(100.0, entry.AdcToValue(3000, SENSOR_SCALE.FAHRENHEIT));
            Assert.Equal(122.0, linear.AdcToValue(3000, SENSOR_SCALE.FAHRENHEIT));
            Assert.Equal(3000, linear.ToAdc(50.0, SENSOR_SCALE.CELSIUS));
        }

        [Fact]
        public void ConversionTableHoldsItsEndsAndGivesRawEightieths()
        {
            CalibrationBase entry = WithTable(new SensorEntry());

            Assert.Equal(75.0, entry.AdcToUnits(2000, SENSOR_SCALE.CELSIUS));
            // No extrapolation past the table: beyond either end the end value is kept.
            Assert.Equal(0.0, entry.AdcToUnits(6000, SENSOR_SCALE.CELSIUS));
            Assert.Equal(100.0, entry.AdcToUnits(500, SENSOR_SCALE.CELSIUS));

            // The scale asked for, or the raw eightieths of a degree Celsius whatever the scale.
            Assert.Equal(167.0, entry.CalibratePoint(2000, SENSOR_SCALE.FAHRENHEIT, false));
            Assert.Equal(348.15, entry.AdcToUnitsChecked(2000, SENSOR_SCALE.KELVIN, false));
            Assert.Equal(6000.0, entry.CalibratePoint(2000, SENSOR_SCALE.FAHRENHEIT, true));

            // Without a table the channel's own conversion answers (here no points: no value).
            Assert.True(double.IsNaN(new SensorEntry().AdcToUnits(2000, SENSOR_SCALE.CELSIUS)));
        }

        [Fact]
        public void CurveCalibrationAppliesCorrectionsAndFallsBackToTheCurve()
        {
            ThermistorCalibration thermistor = new ThermistorCalibration();
            AddPoints(thermistor);
            // +1.8 F (1 C) at both ends, so +1 C throughout; ToAdc takes it off again.
            thermistor.CorrectionItems.Add(new CorrectionItem(32.0, 1.8));
            thermistor.CorrectionItems.Add(new CorrectionItem(212.0, 1.8));

            Assert.Equal(76.0, thermistor.AdcToValue(2000, SENSOR_SCALE.CELSIUS));
            Assert.Equal(2000, thermistor.ToAdc(76.0, SENSOR_SCALE.CELSIUS));

            // Without points: 1/T = A + B*ln(adc), so ln(10000) gives 1/0.0028172 K = 81.81 C.
            ThermistorCalibration curve = new ThermistorCalibration();
            double celsius = curve.CalibratePointMode2(10000, SENSOR_SCALE.CELSIUS);
            Assert.Equal(81.8, celsius, 1);
            Assert.InRange(curve.ToAdc(celsius, SENSOR_SCALE.CELSIUS), 9999, 10001);

            double lower = 0, upper = 0;
            Assert.True(thermistor.GetLimits(ref lower, ref upper));
            Assert.True(lower < upper);
        }

        [Fact]
        public void HumidityWithAndWithoutTemperatureCompensation()
        {
            bool supported = false;
            FirmwareProfile profile = new FirmwareProfile(0, 0, ref supported);

            // No stored tables: the default curve -0.0000028*adc^2 + 0.0405*adc - 4 calibrated at
            // 25 C, which gives 33.7 %RH at count 1000.
            HumiditySensorCalibration sensor = new HumiditySensorCalibration(profile, new List<byte>());
            Assert.Equal(0, sensor.TableCount);

            // 10 degrees above calibration adds 10 * (0.01 + 0.00008 * 1000) = 0.9 %RH.
            Assert.Equal(34.6, sensor.CalibratePointMode2(1000, SENSOR_SCALE.HUMIDITY, 35.0));
            Assert.Equal(1000, sensor.ToAdc(34.6, SENSOR_SCALE.CELSIUS, 35.0));
            // Without a temperature the reading is taken at the calibration temperature.
            Assert.Equal(33.7, sensor.AdcToValue(1000, SENSOR_SCALE.HUMIDITY));

            sensor.TempCompensation = false;
            Assert.Equal(33.7, sensor.CalibratePointMode2(1000, SENSOR_SCALE.HUMIDITY, 35.0));

            // The point-table humidity channel is reached through the same names.
            HumidityCalibration points = new HumidityCalibration(profile, new List<byte>());
            HumidityTable table = new HumidityTable();
            table.RHCount1 = 3000;
            table.RHValue1 = 75.0;
            table.RHCount2 = 1000;
            table.RHValue2 = 25.0;
            points.HumidityTables[0] = table;
            points.TableCount = 1;
            Assert.Equal(50.0, points.CalibratePointMode2(2000, SENSOR_SCALE.HUMIDITY, 35.0));
            Assert.Equal(2000, points.ToAdc(50.0, SENSOR_SCALE.HUMIDITY, 35.0));

            // Two stored tables (25 C and 45 C, words big-endian in tenths): at 25 C the first
            // table alone converts, as it does for a sensor that stores only that table.
            FirmwareProfile twoTables = new FirmwareProfile(0, 0, ref supported);
            twoTables.HumCalEnd[0] = 28;
            List<byte> stored = new List<byte> { 0, 250, 11, 184, 2, 238, 7, 208, 2, 8, 3, 232, 0, 250,
                1, 194, 12, 128, 2, 238, 8, 152, 2, 8, 4, 176, 0, 250 };
            ushort expected = new HumiditySensorCalibration(twoTables, stored.GetRange(0, 14)).ToAdc(50.0, SENSOR_SCALE.CELSIUS, 25.0);
            Assert.NotEqual(0, expected);
            Assert.Equal(expected, new HumiditySensorCalibration(twoTables, stored).ToAdc(50.0, SENSOR_SCALE.CELSIUS, 25.0));
        }
    }
}
