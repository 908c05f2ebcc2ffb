using System;
using System.Runtime.InteropServices;

namespace DraveFen.SDK.DraveFenIO
{
    /// <summary>
    /// Defines additional calibration values that are recorded in a <see cref="DraveFenRecorder"/>
    /// device calibration map.
    /// </summary>
    [ComVisible(true)]
    [Serializable()]
    public class CalibrationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalibrationItem"/> class.
        /// </summary>
        public CalibrationItem()
        {
            // All three fields start at zero, so an item made with this constructor reads as ADC
            // 0, value 0 and temperature 0 until the properties are set.
            adc = 0;
            setvalue = 0;
            temperature = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalibrationItem"/> class.
        /// </summary>
        /// <param name="ADC">The ADC reading.</param>
        /// <param name="Temperature">The calibration temperature.</param>
        public CalibrationItem(UInt16 ADC, double Temperature)
        {
            adc = ADC;
            // The set value is left at zero here, so zero cannot tell an item built without a
            // value from one whose value really is 0.
            setvalue = 0;
            temperature = Temperature;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalibrationItem"/> class.
        /// </summary>
        /// <param name="ADC">The ADC reading.</param>
        /// <param name="Value">The ADC value.</param>
        public CalibrationItem(UInt16 ADC, Int16 Value)
        {
            adc = ADC;
            setvalue = Value;
            // The temperature is left at 0.0 here, which is also a valid calibration temperature,
            // so callers cannot tell whether it was supplied.
            temperature = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalibrationItem"/> class.
        /// </summary>
        /// <param name="ADC">The ADC reading.</param>
        /// <param name="Value">The ADC value.</param>
        /// <param name="Temperature">The calibration temperature.</param>
        public CalibrationItem(UInt16 ADC, Int16 Value, double Temperature)
        {
            adc = ADC;
            setvalue = Value;
            temperature = Temperature;
        }

        /// <summary>
        /// Returns or sets the ADC reading.
        /// </summary>
        /// <value>The calibrated ADC reading.</value>
        public UInt16 ADC
        {
            // The ADC reading is unsigned 16-bit, so it ranges from 0 to 65535, while the set
            // value below is signed, from -32768 to 32767.
            get { return (adc); }
            set { adc = value; }
        } private UInt16 adc;

        /// <summary>
        /// Returns or sets the ADC value.
        /// </summary>
        /// <value>The calibrated ADC value.</value>
        public Int16 Value
        {
            get { return (setvalue); }
            set { setvalue = value; }
        } private Int16 setvalue;

        /// <summary>
        /// Returns or sets the calibration temperature.
        /// </summary>
        /// <value>The calibration temperature.</value>
        public double Temperature
        {
            // No range check is made, so NaN or infinity is stored as given and serialized with
            // the item.
            get { return (temperature); }
            set { temperature = value; }
        } private double temperature;
    }
}
