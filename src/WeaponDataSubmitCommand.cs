/*
 * Publishes the injected packet's max size and member count, in that order, as an int pair; Inject
 * must run before Execute.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class WeaponDataSubmitCommand : IInjectableCommand<object>
{

    PlatoonSizeInfo _event;

    public ICommand Inject(object o)
    {
        _event = o as PlatoonSizeInfo;
        return this;
    }

    public void Execute()
    {
        Submitter.PublishIntPair(_event.GetMaxSize(), _event.GetMemberCount());
    }

    [Inject] internal CombatEventSource Submitter { private get; set; }
}
