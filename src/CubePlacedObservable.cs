/// <summary>
/// Observable whose notifications carry an int; it adds no members to its Svelto base class.
/// </summary>
internal sealed class CubePlacedObservable : Svelto.Observer.Observable<int>
{
}
