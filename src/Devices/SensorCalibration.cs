using System;
using System.Collections.Generic;
using DraveFenIO = DraveFen.SDK.DraveFenIO;

namespace Devices
{
    /// <summary>
    /// Humidity channel calibrated by up to two tables of three reference points, each taken at
    /// its own temperature.
    /// </summary>
    internal abstract class SensorCalibration : CalibrationBase
    {
        /// <summary>
        /// Bytes per stored table: the calibration temperature word, then three count and value
        /// word pairs (the layout HumidityTable reads).
        /// </summary>
        private const int HumidityTableSize = 14;

        /// <summary>
        /// Passed by ref to the table readers, so a field rather than a property.
        /// </summary>
        internal DraveFenIO.HumidityTable[] HumidityTables;

        private int tableCount;
        private double tempCal;
        private bool extrapolate;
        private bool tempCompensation;
        private double humidityUpper;
        private double humidityMid;
        private double humidityLower;

        internal int TableCount
        {
            get { return tableCount; }
            set { tableCount = value; }
        }

        /// <summary>
        /// Temperature the default curve was calibrated at.
        /// </summary>
        internal double TempCal
        {
            get { return tempCal; }
            set { tempCal = value; }
        }

        /// <summary>
        /// Whether a temperature between or beyond the two table temperatures blends both tables
        /// rather than taking the nearer one.
        /// </summary>
        internal bool Extrapolate
        {
            get { return extrapolate; }
            set { extrapolate = value; }
        }

        /// <summary>
        /// Whether the reading is corrected for the distance from the calibration temperature.
        /// </summary>
        internal bool TempCompensation
        {
            get { return tempCompensation; }
            set { tempCompensation = value; }
        }

        internal double HumidityUpper
        {
            get { return humidityUpper; }
            set { humidityUpper = value; }
        }

        internal double HumidityMid
        {
            get { return humidityMid; }
            set { humidityMid = value; }
        }

        internal double HumidityLower
        {
            get { return humidityLower; }
            set { humidityLower = value; }
        }

        /// <summary>
        /// Starts from no tables and no compensation; the subclass constructors set their own
        /// values afterwards.
        /// </summary>
        protected override void Initialize()
        {
            HumidityTables = new DraveFenIO.HumidityTable[2];
            TableCount = 0;
            TempCal = 25;
            Extrapolate = false;
            TempCompensation = false;
            HumidityUpper = 0;
            HumidityMid = 0;
            HumidityLower = 0;
        }

        internal void InitializeDefaults()
        {
            Initialize();
        }

        /// <summary>
        /// Fills tables from the humidity calibration block (HumCalStart to the end of HumCalEnd),
        /// one 14-byte table after another, and returns how many were read. The search ends at
        /// the block end, at the end of the data, or at a table whose first count is 0 or erased
        /// (0xFFFF).
        /// </summary>
        internal int ReadHumidityTables(ref DraveFenIO.HumidityTable[] tables, FirmwareProfile profile, List<byte> data)
        {
            int count = 0;
            long blockEnd = (long)profile.HumCalEnd[0] + profile.HumCalEnd[1];

            for (int i = 0; i < tables.Length; i++)
            {
                int start = Convert.ToInt32(profile.HumCalStart[0]) + i * HumidityTableSize;
                if (start + HumidityTableSize > blockEnd || start + HumidityTableSize > data.Count)
                    break;

                DraveFenIO.HumidityTable table = new DraveFenIO.HumidityTable(data.GetRange(start, HumidityTableSize));
                if (table.RHCount1 == 0 || table.RHCount1 == 0xFFFF)
                    break;

                tables[i] = table;
                count++;
            }

            return count;
        }

        internal int ParseTables(ref DraveFenIO.HumidityTable[] tables, FirmwareProfile profile, List<byte> data)
        {
            return ReadHumidityTables(ref tables, profile, data);
        }

        internal override DraveFenIO.HumidityTable[] GetTables()
        {
            return HumidityTables;
        }

        /// <summary>
        /// ToAdc and AdcToValue go through ToRawValue and FromRawValue, the names HumidityCalibration
        /// overrides; a subclass that overrides ToAdc and AdcToValue instead needs neither. Without
        /// an override of either name the result is CalibrationBase's zero.
        /// </summary>
        internal override ushort ToAdc(double value, DraveFenIO.SENSOR_SCALE scale, double temperature)
        {
            return ToRawValue(value, scale, temperature);
        }

        internal virtual ushort ToRawValue(double value, DraveFenIO.SENSOR_SCALE scale, double temperature)
        {
            return base.ToAdc(value, scale, temperature);
        }

        internal override double AdcToValue(ushort adc, DraveFenIO.SENSOR_SCALE scale, double temperature)
        {
            return FromRawValue(adc, scale, temperature);
        }

        internal virtual double FromRawValue(ushort rawValue, DraveFenIO.SENSOR_SCALE scale, double temperature)
        {
            return base.AdcToValue(rawValue, scale, temperature);
        }

        /// <summary>
        /// Without a temperature the conversion is taken at the calibration temperature TempCal.
        /// </summary>
        internal override ushort ToAdc(double value, DraveFenIO.SENSOR_SCALE scale)
        {
            return ToAdc(value, scale, TempCal);
        }

        internal override double AdcToValue(ushort adc, DraveFenIO.SENSOR_SCALE scale)
        {
            return AdcToValue(adc, scale, TempCal);
        }
    }
}
