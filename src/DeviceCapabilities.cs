internal static class DeviceCapabilities
{
    public static bool CountsUp(GameModeType modeType)
    {
        return modeType == GameModeType.TestMode || modeType == GameModeType.PraticeMode;
    }
}
