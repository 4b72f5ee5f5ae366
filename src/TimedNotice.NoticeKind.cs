internal abstract partial class TimedNotice
{
    internal enum NoticeKind
    {
        REPORT_PLAYER_MESSAGE,
        REPORT_STATION_MESSAGE,
        IGNORE_WARNING,
        UNMUTE_PERSON,
        M = REPORT_STATION_MESSAGE,
        L = IGNORE_WARNING,
        XL = UNMUTE_PERSON
    }
}
