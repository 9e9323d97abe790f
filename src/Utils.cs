using System;
using System.Collections.Generic;

/// <summary>
/// Small random, collection and join helpers.
/// </summary>
public static class Utils
{
    private static readonly Random random = new Random(UnityEngine.Random.Range(0, int.MaxValue));

    /// <summary>
    /// One generator shared by the whole game, seeded from the engine's.
    /// </summary>
    public static Random RandomValue
    {
        get { return random; }
    }

    public static T[] CreateArray<T>(int count, T fill)
    {
        T[] result = new T[count];
        for (int i = 0; i < count; i++)
        {
            result[i] = fill;
        }
        return result;
    }

    public static List<T> CreateList<T>(params T[] items)
    {
        return new List<T>(items);
    }

    public static T SelectRandom<T>(IList<T> items)
    {
        return items[random.Next(items.Count)];
    }

    public static string ToString<T>(IEnumerable<T> items)
    {
        return ToString(items, ", ");
    }

    public static string ToString<T>(IEnumerable<T> items, string separator)
    {
        return items == null ? "null" : string.Join(separator, items);
    }
}
