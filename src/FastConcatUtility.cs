internal static class FastConcatUtility
{
    public static string FastConcat(params object[] parts)
    {
        return string.Concat(parts);
    }
}
