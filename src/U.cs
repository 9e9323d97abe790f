using System;

namespace ru.evrevex.utils
{
    /// <summary>
    /// Array helpers.
    /// </summary>
    public static class U
    {
        /// <summary>
        /// Returns a copy with the item at the index, so Insert({a, b}, x, 0) gives {x, a, b}.
        /// </summary>
        public static T[] Insert<T>(T[] array, T item, int index)
        {
            T[] result = new T[array.Length + 1];
            Array.Copy(array, 0, result, 0, index);
            result[index] = item;
            Array.Copy(array, index, result, index + 1, array.Length - index);
            return result;
        }
    }
}
