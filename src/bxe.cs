internal static class bxe
{
    public static bool acgp = true;
}
