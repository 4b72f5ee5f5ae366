internal static class ErrorStringKeys
{
    public const string TitleSuffix = "_TITLE";
    public const string TextSuffix = "_TEXT";
}
