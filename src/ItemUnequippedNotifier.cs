internal sealed class ItemUnequippedNotifier : Svelto.Observer.Observable<ItemDescriptor>
{
}
