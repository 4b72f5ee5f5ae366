internal static class BootstrapFlags
{
    public static bool acgp = true;
}
