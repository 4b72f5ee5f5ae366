using Svelto.Command;
using Svelto.IoC;

internal sealed class GameOverRewardCommand : ICommand
{
    [Inject]
    internal NetworkEventSender EventSender { private get; set; }

    public void Execute()
    {
        EventSender.SendEvent(NetworkEvents.NetworkEvent.BonusFlushRequest, new SerializableBase());
    }
}
