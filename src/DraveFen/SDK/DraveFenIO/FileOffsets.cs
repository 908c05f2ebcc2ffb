using System;

namespace DraveFen.SDK.DraveFenIO
{
    /// <summary>
    /// Defines the various sectors that make up a data log file and their offsets.
    /// </summary>
    [Serializable()]
    internal class FileOffsets
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FileOffsets"/> class.
        /// </summary>
        internal FileOffsets()
        {
            // All four offsets start at zero until they are set, so a zero offset cannot tell an
            // unset section from one placed at the start.
            RawData = 0;
            Signatures = 0;
            UserData = 0;
            Spare = 0;
        }

        /// <summary>
        /// Returns or sets the raw data offset.
        /// </summary>
        /// <value>The raw data offset.</value>
        internal UInt32 RawData { get; set; }

        /// <summary>
        /// Returns or sets the signatures offset.
        /// </summary>
        /// <value>The signatures offset.</value>
        internal UInt32 Signatures { get; set; }

        /// <summary>
        /// Returns or sets the user data offset.
        /// </summary>
        /// <value>The user data offset.</value>
        internal UInt32 UserData { get; set; }

        /// <summary>
        /// Returns or sets the spare offset.
        /// </summary>
        /// <value>The spare offset.</value>
        internal UInt32 Spare { get; set; }
    }
}
