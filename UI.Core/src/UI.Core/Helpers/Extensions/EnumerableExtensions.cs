/*
 * Reads an array element by index, returning default(T) for a negative index, an index past the
 * end, or any exception, such as the one a null array raises.
 */
using System;

namespace UI.Core.Helpers.Extensions
{
    public static class EnumerableExtensions
    {
        public static T TryGetValue<T>(this T[] array, int index)
        {
            try
            {
                if (index < 0)
                {
                    return default(T);
                }
                return index >= array.Length ? default(T) : array[index];
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
