/*
 * Forwards a lock-state change to the network as a LockOnNotification event. The payload is
 * whatever Inject received, after a cast to LockStateChangedCommand.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class LockOnNotificationCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    LockStateChangedCommand _data;

    [Inject]
    public NetworkEventSender Dispatcher { private get; set; }

    public ICommand Inject(object data)
    {
        _data = data as LockStateChangedCommand;
        return this;
    }

    public void Execute()
    {
        Dispatcher.SendEvent(NetworkEvents.NetworkEvent.LockOnNotification, _data);
    }
}
