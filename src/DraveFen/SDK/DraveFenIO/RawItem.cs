/*
 * Wraps a growable list of bytes together with a separately stored count.
 */
namespace DraveFen.SDK.DraveFenIO
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;


    [Serializable]
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class RawItem
    {
        private uint count;

        public List<byte> Data;


        /// <summary>
        /// Default Constructor
        /// </summary>
        public RawItem()
		{
            count = 0;
            Data = new List<byte>();
		}


        /// <summary>
        /// Set independently of Data, so adding bytes to Data leaves this value unchanged.
        /// </summary>
        public uint Count
        {
            set { count = value; }
            get { return count; }
        }
    }
}
