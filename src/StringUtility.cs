internal static class StringUtility
{
    public static bool IsEmpty(string text)
    {
        return text == null || text.Trim().Length == 0;
    }
}
