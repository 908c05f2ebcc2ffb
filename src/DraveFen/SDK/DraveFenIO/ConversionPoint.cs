namespace DraveFen.SDK.DraveFenIO
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ADC/Temperature conversion pair.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class ConversionPoint
    {
        private double temperature;
        private UInt16 adcvalue;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ConversionPoint()
        {
            // A default-constructed pair holds zero for both the temperature and the ADC value.
            temperature = 0;
            adcvalue = 0;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Temp">Temperature</param>
        /// <param name="ADC">ADC Value</param>
        public ConversionPoint(double Temp, UInt16 ADC)
        {
            // Stored as given; the pair is not checked against any conversion table.
            temperature = Temp;
            adcvalue = ADC;
        }

        /// <summary>
        /// Temperature
        /// </summary>
        public double Temperature
        {
            set { temperature = value; }
            get { return temperature; }
        }


        /// <summary>
        /// ADC Digital Reading
        /// </summary>
        public UInt16 ADCValue
        {
            // Limited to the UInt16 range, 0 to 65535.
            set { adcvalue = value; }
            get { return adcvalue; }
        }


    }
}
