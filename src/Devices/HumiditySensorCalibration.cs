/*
 * Converts between a humidity channel's counts and percent relative humidity with a quadratic, RH
 * = A·count² + B·count + C, and inverts it with the quadratic formula. The constructor reads
 * tables through ReadHumidityTables and fits each table's coefficients from three count/RH pairs.
 * When no usable table is read, it falls back to built-in defaults. With two tables, both
 * directions pick a table by temperature or blend the two linearly in temperature. Temperature
 * compensation shifts B and C by the offset from the calibration temperature.
 */
using System;
using System.Collections.Generic;
using FTD2XX_NET;
using System.Windows.Forms;
using System.Management;
using DraveFenIO = DraveFen.SDK.DraveFenIO;

namespace Devices
{
    internal class HumiditySensorCalibration : SensorCalibration
    {
        #region Fields

        /// <summary>
        /// Coefficients used whenever the table count is not two. CalculateCoefficients overwrites
        /// them with each table it fits.
        /// </summary>
        private double coefficientA;
        private double coefficientB;
        private double coefficientC;

        #endregion

        #region Properties

        internal double humidityA
        {
            get { return coefficientA; }
            set { coefficientA = value; }
        }

        internal double humidityB
        {
            get { return coefficientB; }
            set { coefficientB = value; }
        }

        internal double humidityC
        {
            get { return coefficientC; }
            set { coefficientC = value; }
        }

        #endregion

        #region Conversion

        /// <summary>
        /// Inverse of AdcToHumidity. With the defaults, 33.7 %RH gives sqrt(0.00121801) = 0.0349,
        /// then (0.0349 - 0.0405) / -0.0000056 = 1000 counts. A negative discriminant gives NaN,
        /// which ToAdc turns into 0.
        /// </summary>
        private double HumidityToAdc(double value, double temperature)
        {
            if (TempCompensation == false)
                return ((Math.Sqrt(Math.Pow(humidityB, 2) - 4 * humidityA * (humidityC - value)) - humidityB) / (2 * humidityA));
            else
            {
                // Compensation shifts B by offset/12500 and C by offset/100. That is the same
                // 0.00008·count + 0.01 per degree that AdcToValue adds, so this inverse matches
                // the forward conversion. CalTemp is read as Fahrenheit and taken to Celsius.
                double offset = temperature - SensorMath.ConvertTemperature(HumidityTables[0].CalTemp, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, DraveFenIO.SENSOR_SCALE.CELSIUS, 3);
                return ((Math.Sqrt(Math.Pow(humidityB + offset / 12500, 2) - 4 * humidityA * (humidityC + offset / 100 - value)) - (humidityB + offset / 12500)) / (2 * humidityA));
            }
        }

        /// <summary>
        /// Same inversion, using one table's coefficients and that table's own CalTemp for the
        /// offset.
        /// </summary>
        private double HumidityToAdc(double value, double temperature, DraveFenIO.HumidityTable table)
        {
            if (TempCompensation == false)
                return ((Math.Sqrt(Math.Pow(table.HumidityB, 2) - 4 * table.HumidityA * (table.HumidityC - value)) - table.HumidityB) / (2 * table.HumidityA));
            else
            {
                double offset = temperature - SensorMath.ConvertTemperature(table.CalTemp, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, DraveFenIO.SENSOR_SCALE.CELSIUS, 3);
                return (Math.Sqrt(Math.Pow(table.HumidityB + offset / 12500, 2) - 4 * table.HumidityA * (table.HumidityC + offset / 100 - value)) - (table.HumidityB + offset / 12500)) / (2 * table.HumidityA);
            }
        }
        /// <summary>
        /// With the defaults, count 1000 gives -2.8 + 40.5 - 4 = 33.7 %RH.
        /// </summary>
        private double AdcToHumidity(ushort adc)
        {
            return humidityA * Math.Pow(adc, 2) + (humidityB * adc) + humidityC;
        }
        private double AdcToHumidity(ushort adc, DraveFenIO.HumidityTable table)
        {
            return table.HumidityA * Math.Pow(adc, 2) + (table.HumidityB * adc) + table.HumidityC;
        }

        #endregion Conversion

        #region By_Probe

        internal override ushort ToAdc(double value, DraveFenIO.SENSOR_SCALE scale, double temperature)
        {
            double adc = 0;

            // Only the temperature is converted to Celsius; value is passed on as it stands.
            temperature = SensorMath.ConvertTemperature(temperature, scale, DraveFenIO.SENSOR_SCALE.CELSIUS, 3);

            // Any table count other than two uses the instance coefficients.
            if (TableCount == 2)
            {
                // An exact CalTemp match uses that table alone. Without Extrapolate, temperatures
                // above the second CalTemp use the second table and all others use the first.
                if (temperature == HumidityTables[0].CalTemp)
                    adc = HumidityToAdc(value, temperature, HumidityTables[0]);
                else if (temperature == HumidityTables[1].CalTemp)
                    adc = HumidityToAdc(value, temperature, HumidityTables[1]);
                else if (Extrapolate == true)
                {
                    double first = HumidityToAdc(value, temperature, HumidityTables[0]);
                    double second = HumidityToAdc(value, temperature, HumidityTables[1]);
                    // Line through (CalTemp0, first) and (CalTemp1, second), evaluated at
                    // temperature. With CalTemps 10 and 30, counts 1000 and 1100 and temperature
                    // 20, it gives 1000 + (-100)(10)/(-20) = 1050.
                    adc = first + (first - second) * (temperature - HumidityTables[0].CalTemp) / (HumidityTables[0].CalTemp - HumidityTables[1].CalTemp);
                }
                else if (temperature > HumidityTables[1].CalTemp)
                    adc = HumidityToAdc(value, temperature, HumidityTables[1]);
                else
                    adc = HumidityToAdc(value, temperature, HumidityTables[0]);
            }
            else
                adc = HumidityToAdc(value, temperature);

            // Zero or negative counts, and NaN, give 0.
            return ((adc > 0) ? Convert.ToUInt16(SensorMath.RoundToDigits(adc, 0)) : Convert.ToUInt16(0));
        }

        /// <summary>
        /// Sealed, so subclasses keep the fixed 0..16383 count range, which does not depend on the
        /// coefficients.
        /// </summary>
        internal sealed override bool InitializeLimits()
        {
            LowerLimitADC = 0;
            UpperLimitADC = 16383;
            return true;
        }

        internal override DraveFenIO.HumidityTable[] GetTables()
        {
            return HumidityTables;
        }

        #endregion

        /// <summary>
        /// Uses the same table choice and blend as ToAdc, but temperature is compared and offset as
        /// passed, with no conversion by scale.
        /// </summary>
        internal override double AdcToValue(ushort adc, DraveFenIO.SENSOR_SCALE scale, double temperature)
        {
            double humidity = 0;

            if (TableCount == 2)
            {
                if (temperature == HumidityTables[0].CalTemp)
                    humidity = AdcToHumidity(adc, HumidityTables[0]);
                else if (temperature == HumidityTables[1].CalTemp)
                    humidity = AdcToHumidity(adc, HumidityTables[1]);
                else if (Extrapolate == true)
                {
                    double first = AdcToHumidity(adc, HumidityTables[0]);
                    double second = AdcToHumidity(adc, HumidityTables[1]);
                    humidity = first + (first - second) * (temperature - HumidityTables[0].CalTemp) / (HumidityTables[0].CalTemp - HumidityTables[1].CalTemp);
                }
                else if (temperature > HumidityTables[1].CalTemp)
                    humidity = AdcToHumidity(adc, HumidityTables[1]);
                else
                    humidity = AdcToHumidity(adc, HumidityTables[0]);
            }
            else
                humidity = AdcToHumidity(adc);

            // Compensation is always measured against the first table's CalTemp, taken from
            // Fahrenheit to Celsius.
            if (TempCompensation)
            {
                double temp = SensorMath.ConvertTemperature(HumidityTables[0].CalTemp, DraveFenIO.SENSOR_SCALE.FAHRENHEIT, DraveFenIO.SENSOR_SCALE.CELSIUS, 3);
                humidity = humidity + ((temperature - temp) * (0.01 + (0.00008 * adc)));
            }

            // The value is clamped to 0..100 before it is rounded to one decimal.
            if (humidity < 0)
                humidity = 0;
            else if (humidity > 100)
                humidity = 100;

            return SensorMath.RoundToDigits(humidity, 1);
        }

        #region Calibration

        /// <summary>
        /// Fits the quadratic through (RHCount1, RHValue1) to (RHCount3, RHValue3). A comes from
        /// the difference of the two secant slopes, B from points 2 and 3, and C from point 2.
        /// Equal counts divide by zero and give infinite or NaN coefficients. Results go to both
        /// the table and the instance fields, so the last table fitted wins.
        /// </summary>
        private void CalculateCoefficients(DraveFenIO.HumidityTable table)
        {
            humidityA = ((table.RHValue1 - table.RHValue2) / (table.RHCount1 - table.RHCount2) - (table.RHValue2 - table.RHValue3) / (table.RHCount2 - table.RHCount3)) / ((Math.Pow(table.RHCount3, 2) - Math.Pow(table.RHCount2, 2)) / (table.RHCount2 - table.RHCount3) - (Math.Pow(table.RHCount2, 2) - Math.Pow(table.RHCount1, 2)) / (table.RHCount1 - table.RHCount2));
            humidityB = (humidityA * (Math.Pow(table.RHCount3, 2) - Math.Pow(table.RHCount2, 2)) + table.RHValue2 - table.RHValue3) / (table.RHCount2 - table.RHCount3);
            humidityC = table.RHValue2 - humidityA * (Math.Pow(table.RHCount2, 2)) - humidityB * table.RHCount2;
            table.HumidityA = humidityA;
            table.HumidityB = humidityB;
            table.HumidityC = humidityC;
        }
        #endregion

        internal HumiditySensorCalibration(FirmwareProfile profile, List<byte> ByteData)
        {
            #region

            // The default coefficients survive only when no table is fitted. The limits are set
            // before the tables are read because they do not depend on them.
            Initialize();
            TempCal = 25;
            humidityA = -0.0000028;
            humidityB = 0.0405;
            humidityC = -4;
            SensorType = DraveFenIO.SENSOR_TYPE.HUMIDITY;
            SensorScale = DraveFenIO.SENSOR_SCALE.HUMIDITY;
            Extrapolate = true;
            TempCompensation = true;
            HumidityTables = new DraveFenIO.HumidityTable[2];

            bool success = InitializeLimits();

            TableCount = ReadHumidityTables(ref HumidityTables, profile, ByteData);
            // A count of zero or above three falls back to one table built from TempCal and the
            // default coefficients.
            if (TableCount == 0 || TableCount > 3)
            {
                HumidityTables[0] = new DraveFenIO.HumidityTable(TempCal, humidityA, humidityB, humidityC);
            }
            else if (TableCount == 1)
            {
                CalculateCoefficients(HumidityTables[0]);
            }
            else
            {
                // With two or more tables both are fitted here, and the instance
                // coefficients end up holding the second table's values.
                CalculateCoefficients(HumidityTables[0]);
                CalculateCoefficients(HumidityTables[1]);
            }

            #endregion
        }
    }
}
