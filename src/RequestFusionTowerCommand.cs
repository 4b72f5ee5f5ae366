/*
 * Sends a RequestFusionTowerModel network event with an empty SerializableBase payload through the
 * injected EventDispatcher, which must be set before Execute.
 */
using Svelto.Command;
using Svelto.IoC;
internal sealed class RequestFusionTowerCommand : ICommand
{
    private NetworkEventSender _eventDispatcher;
    [Inject]
    public NetworkEventSender EventDispatcher
    {
        private get
        {
            return _eventDispatcher;
        }
        set
        {
            _eventDispatcher = value;
        }
    }
    public void Execute()
    {
        EventDispatcher.SendEvent(NetworkEvents.NetworkEvent.RequestFusionTowerModel, new SerializableBase());
    }
}
