/// <summary>
/// Reports whether any pending changes exist.
/// </summary>
internal interface IPendingChangeQuery
{
    bool HasPendingChanges();
}
