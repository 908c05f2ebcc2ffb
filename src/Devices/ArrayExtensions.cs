using System;

namespace Devices
{
    internal static class ArrayExtensions
    {
        /// <summary>
        /// Returns the elements of source from start up to and including end.
        /// </summary>
        internal static T[] Slice<T>(this T[] source, int start, int end)
        {
            T[] result = new T[end - start + 1];
            Array.Copy(source, start, result, 0, result.Length);
            return result;
        }
    }
}
