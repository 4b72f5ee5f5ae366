// Stand-in.
public static class Localization
{
}
