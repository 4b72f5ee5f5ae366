using System.Globalization;

internal static class StringResolver
{
    public static string ResolveString(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }

    public static string Lookup(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
