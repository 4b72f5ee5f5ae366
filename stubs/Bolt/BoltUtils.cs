// Stand-in for Bolt's BoltUtils: joins items into one string with a separator.
using System.Collections.Generic;

public static class BoltUtils
{
    public static string Join<T>(IEnumerable<T> items, string separator)
    {
        return string.Join(separator, items);
    }
}
