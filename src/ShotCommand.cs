using Svelto.Command;
using Svelto.IoC;

sealed class ShotCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    ShotParameters _parameters;

    [Inject]
    public NetworkEventSender Dispatcher { private get; set; }

    public ICommand Inject(object data)
    {
        _parameters = data as ShotParameters;
        return this;
    }

    public void Execute()
    {
        Dispatcher.SendEvent(NetworkEvents.NetworkEvent.NanoBeamFireState, _parameters);
    }
}
