/// <summary>
/// A state enumerator that can also be refreshed and that yields a typed payload through GetData.
/// </summary>
internal interface IGenericStateEnumerator<T> : IStateEnumerator, IStateDisposable
{
    T GetData();
}
