using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace DraveFen.SDK.DraveFenIO
{
    /// <summary>
    /// For internal use only!  Class carries raw memory buffers back from SDK.
    /// </summary>
    [Serializable, ComVisible(true)]
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class RawProduct
    {
        /// <summary>
        /// Each buffer is created in the constructor so none of the four fields start null, though
        /// as public fields they can be reassigned.
        /// </summary>
        public RawItem Interface;

        public RawItem Status;

        public RawItem Registers;

        public RawItem Memory;

        /// <summary>
        /// Constructor for the class.
        /// </summary>
        public RawProduct()
        {
            Interface = new RawItem();
            Status = new RawItem();
            Registers = new RawItem();
            Memory = new RawItem();
        }
    } // Class RawProduct

} // namespace
