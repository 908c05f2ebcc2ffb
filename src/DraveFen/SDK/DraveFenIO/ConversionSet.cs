namespace DraveFen.SDK.DraveFenIO
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections.Generic;

    /// <summary>
    /// Conversion (Linear Temp) set.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class ConversionSet
    {
        private double step;
        private SENSOR_SCALE valuescale;
        private UInt16 calcount;
        private UInt16 conversioncount;
        private double minvalue;
        private double maxvalue;
        private byte numberentries;
        /// <summary>
        /// ADC/Temperature pairs of the set.
        /// </summary>
        public List<ConversionPoint> ConversionPoints;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ConversionSet()
        {
            // Scale starts as USERDEFINED and every count and limit as zero until the set is
            // filled.
            step = 0;
            valuescale = SENSOR_SCALE.USERDEFINED;
            calcount = 0;
            conversioncount = 0;
            minvalue = 0;
            maxvalue = 0;
            numberentries = 0;
            // Capacity 121 (120 + 1) only reserves room; the list starts empty, and nothing here
            // stops it growing past that.
            ConversionPoints = new List<ConversionPoint>(120 + 1);
        }

        /// <summary>
        /// Step Value
        /// </summary>
        public double Step
        {
            set { step = value; }
            get { return step; }
        }

        /// <summary>
        /// Scale of ADC/Temp pairs.
        /// </summary>
        public SENSOR_SCALE ValueScale
        {
            set { valuescale = value; }
            get { return valuescale; }
        }

        /// <summary>
        /// Number of calibration values used
        /// </summary>
        public UInt16 CalCount
        {
            set { calcount = value; }
            get { return calcount; }
        }

        /// <summary>
        /// Checksum of ADC/Temp pairs
        /// </summary>
        public UInt16 ConversionCount
        {
            // Despite its name, this holds a checksum of the pairs according to its summary, not a
            // count.
            set { conversioncount = value; }
            get { return conversioncount; }
        }

        /// <summary>
        /// Lowest Value in Conversion Set
        /// </summary>
        public double MinValue
        {
            set { minvalue = value; }
            get { return minvalue; }
        }

        /// <summary>
        /// Highest Value in Conversion Set
        /// </summary>
        public double MaxValue
        {
            set { maxvalue = value; }
            get { return maxvalue; }
        }

        /// <summary>
        /// Number of ADC/Temperature Pairs
        /// </summary>
        public byte NumberEntries
        {
            // A byte, so at most 255; it is not kept in step with ConversionPoints.Count.
            set { numberentries = value; }
            get { return numberentries; }
        }
    }
}
