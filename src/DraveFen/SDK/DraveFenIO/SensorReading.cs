namespace DraveFen.SDK.DraveFenIO
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    /// <summary>
    /// Describes a reading taken for each sensor.
    /// </summary>
    [ComVisible(true)]
    [Serializable]
    public class SensorReading
    {
        private DateTime timestamp;
        private string comment;

        /// <summary>
        /// Ordered array of Reading Attributes describing each cell in a SensorReading array.
        /// </summary>
        public List<READING_ATTRIBUTES> ReadingAttributes;
        /// <summary>
        /// Array of doubles representing each value taken for each sensor.
        /// </summary>
        public List<Double> Reading;
        internal List<Int32> UsricRaw;
       

        /// <summary>
        /// ReadingAttributes and Reading are indexed in parallel, one cell per sensor; capacity 3
        /// only reserves room.
        /// </summary>
        public SensorReading()
		{
            timestamp = DateTime.MinValue;
            comment = "";
            ReadingAttributes = new List<READING_ATTRIBUTES>(3);
            Reading = new List<double>(3);
            // Holds the internal raw values for the reading and is not visible outside the
            // assembly.
            UsricRaw = new List<int>();
		}

        public DateTime TimeStamp
        {
            // Stays DateTime.MinValue when no time was set.
            set { timestamp = value; }
            get { return timestamp; }
        }


        public string Comment
        {
            set { comment = value; }
            get { return comment; }
        }
       

    }
}
