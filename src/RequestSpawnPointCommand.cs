/*
 * Sends a RequestSpawnPoint network event carrying the current user's name through the injected
 * EventDispatcher.
 */
using Svelto.Command;
using Svelto.IoC;
internal sealed class RequestSpawnPointCommand : ICommand
{
    private NetworkEventSender _eventDispatcher;
    private CommandBuilder _session;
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
    [Inject]
    public CommandBuilder Session
    {
        private get
        {
            return _session;
        }
        set
        {
            _session = value;
        }
    }
    public void Execute()
    {
        // The name is read from the authentication singleton at Execute time, not when the command
        // is built, so the request reflects whoever is logged in at that moment.
        string username = Authentication.User.Instance().Username;
        SpawnPointRequest request = new SpawnPointRequest(username);
        EventDispatcher.SendEvent(NetworkEvents.NetworkEvent.RequestSpawnPoint, request);
    }
}
