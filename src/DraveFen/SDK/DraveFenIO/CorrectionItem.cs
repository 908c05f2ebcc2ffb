using System;
using System.Runtime.InteropServices;

namespace DraveFen.SDK.DraveFenIO
{
    /// <summary>
    /// Defines an calibration correction value that is recorded in the log file.
    /// </summary>
    [ComVisible(true)]
    [Serializable()]
    public class CorrectionItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CorrectionItem"/> class.
        /// </summary>
        /// <param name="Temperature">The calibration temperature.</param>
        /// <param name="Correction">The calibration correction.</param>
        public CorrectionItem(double Temperature, double Correction)
        {
            // With only this constructor there is no parameterless one, so COM clients cannot
            // create the class directly, and both values must be supplied when it is built in
            // .NET.
            temperature = Temperature;
            correction = Correction;
        }

        /// <summary>
        /// Returns or sets the calibration temperature.
        /// </summary>
        /// <value>The calibration temperature.</value>
        public double Temperature
        {
            get { return (temperature); }
            set { temperature = value; }
        } private double temperature;

        /// <summary>
        /// Returns or sets the calibration correction.
        /// </summary>
        /// <value>The calibration correction.</value>
        public double Correction
        {
            // The correction is stored as given, with no check against the temperature or any
            // range.
            get { return (correction); }
            set { correction = value; }
        } private double correction;
    }
}
