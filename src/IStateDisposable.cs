/// <summary>
/// Declares a single parameterless Refresh operation.
/// </summary>
internal interface IStateDisposable
{
    void Refresh();
}
