using Svelto.Observer.IntraNamespace;

internal sealed class ItemUnequippedObservable : Observer<ItemDescriptor>
{
    public ItemUnequippedObservable(ItemUnequippedNotifier notifier) : base(notifier)
    {
    }
}
