/// <summary>
/// Reports an integer level along with enabled and locked flags.
/// </summary>
internal interface IStateFlags
{
    int GetLevel();
    bool IsEnabled();
    bool IsLocked();
}
