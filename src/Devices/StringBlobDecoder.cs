using System.IO;

namespace Devices
{
    /// <summary>
    /// Stand-in for the absent string resource: the library's strings live in an embedded
    /// resource that is not in the repository, so no string is decoded here.
    /// </summary>
    internal static class StringBlobDecoder
    {
        /// <summary>
        /// Highest string offset the code asks for (9695) plus its one-byte length prefix.
        /// </summary>
        private const int BlankTableLength = 9696;

        /// <summary>
        /// Returns a blank string table: every entry has length zero, so every
        /// ResourceStrings.GetString returns String.Empty.
        /// </summary>
        internal static byte[] Decode(long key, Stream stream)
        {
            return new byte[BlankTableLength];
        }
    }
}
