using Svelto.Command;
using Svelto.IoC;

internal sealed class avf : IInjectableCommand<object>
{
    private FireActionMessage _message;

    [Inject]
    public NetworkEventSender EventSender { private get; set; }

    public ICommand Inject(object data)
    {
        _message = data as FireActionMessage;
        return this;
    }

    public void Execute()
    {
        EventSender.SendEvent(NetworkEvents.NetworkEvent.FireMiss, _message);
    }
}
