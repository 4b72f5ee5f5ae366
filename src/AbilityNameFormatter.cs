internal static class AbilityNameFormatter
{
    public static string Format(AbilityKind kind)
    {
        return kind.ToString();
    }
}
