/*
 * Command that stores an ItemUseData through Inject and, on Execute, raises an item-change event
 * with its slot and descriptor, so Inject must be called first.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ItemUseCommand : IInjectableCommand<object>
{
    ItemUseData _data;
    ItemEventHub _itemEvents;

    [Inject]
    internal ItemEventHub ItemEvents
    {
        private get { return _itemEvents; }
        set { _itemEvents = value; }
    }

    public ICommand Inject(object dependency)
    {
        _data = dependency as ItemUseData;
        return this;
    }

    public void Execute()
    {
        ItemEvents.RaiseItemChange(_data.slot, _data.descriptor);
    }
}
