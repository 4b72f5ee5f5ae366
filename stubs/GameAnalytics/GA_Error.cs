// Stand-in for the GameAnalytics SDK's GA_Error: the severities of an error event.
public static class GA_Error
{
    public enum SeverityType
    {
        critical,
        error,
        warning,
        info,
        debug
    }
}
