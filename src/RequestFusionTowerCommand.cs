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
        EventDispatcher.__n89b3abfd7581ec27a457147e(NetworkEvents.NetworkEvent.RequestFusionTowerModel, new SerializableBase());
    }
}
