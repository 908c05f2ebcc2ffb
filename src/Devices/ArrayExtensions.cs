using System;

namespace Devices
{
    internal static class ArrayExtensions
    {
        /// <summary>
        /// Returns the elements of source from start up to, not including, end; for example
        /// Slice(data, 7, 11) gives the four bytes 7 to 10.
        /// </summary>
        internal static T[] Slice<T>(this T[] source, int start, int end)
        {
            T[] result = new T[end - start];
            Array.Copy(source, start, result, 0, result.Length);
            return result;
        }
    }
}
