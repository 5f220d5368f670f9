/*
 * Joins a dictionary's keys into one comma-separated string, in enumeration order.
 */
using System.Collections.Generic;
using System.Linq;

public static class Extensions
{
    public static string GetAllKeys<T>(this Dictionary<string, T> dict)
    {
        return string.Join(", ", dict.Select(x => x.Key).ToArray());
    }
}
