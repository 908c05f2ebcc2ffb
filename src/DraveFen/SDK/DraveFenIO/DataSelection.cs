namespace DraveFen.SDK.DraveFenIO
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Selection of Data for Download.
    /// </summary>
    [Serializable]
    [ComVisible(true)]
    public class DataSelection
    {

        private DateTime selectionstart;
        private DateTime selectionend;
        private UInt32 flags;
        private UInt16 formatversion;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public DataSelection()
        {
            // Start and end both begin at DateTime.MinValue, which stands for "no range chosen".
            selectionstart = DateTime.MinValue;
            selectionend = DateTime.MinValue;
            flags = 0;
            formatversion = 0;
        }

        /// <summary>
        /// Start of selected data. 
        /// </summary>
        public DateTime SelectionStart
        {
            set { selectionstart = value; }
            get { return selectionstart; }
        }

        /// <summary>
        /// End of selected data.
        /// </summary>
        public DateTime SelectionEnd
        {
            set { selectionend = value; }
            get { return selectionend; }
        }


        /// <summary>
        /// See NEWDATA_FLAG_XXX
        /// </summary>
        public UInt32 Flags
        {
            // Raw bit field; the meaning of each bit comes from the NEWDATA_FLAG constants.
            set { flags = value; }
            get { return flags; }
        }

        /// <summary>
        /// 0=plain, 1=compressed
        /// </summary>
        public UInt16 FormatVersion
        {
            // Only 0 (plain) and 1 (compressed) are described; other values are stored unchecked.
            set { formatversion = value; }
            get { return formatversion; }
        }

    }
}
