/*
 * Observer of ItemDescriptor values, bound to a context through the base constructor.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class ItemObserver : Observer<ItemDescriptor>
{
    public ItemObserver(ObserverContext2 context) : base (context)
    {
    }
}
