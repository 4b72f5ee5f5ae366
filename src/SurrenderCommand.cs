using Svelto.Command;
using Svelto.IoC;

internal sealed class SurrenderCommand : IInjectableCommand<int>, ICommand
{
    private int _playerId;

    [Inject]
    internal NetworkEventSender Bus { private get; set; }

    public ICommand Inject(int playerId)
    {
        _playerId = playerId;
        return this;
    }

    public void Execute()
    {
        Bus.SendEvent(NetworkEvents.NetworkEvent.SurrenderRequest, new IdMessage((uint)_playerId));
    }
}
