internal sealed class ObserverContext2 : Svelto.Observer.Observable<ItemDescriptor>
{
}
