public enum ScreenOpenResult
{
    Show,
    DoNotOpen,
    Toggle,
    Delayed,
    Opened = Show,
    Shown = Show,
    Success = Show,
    Done = Show,
    Open = Show,
    Allowed = Show,
    Failure = DoNotOpen,
    Denied = DoNotOpen,
    InProgress = Delayed
}
