/*
 * Sends one SetClientPing event carrying the packet given to Inject, so Inject must run first. An
 * argument that is not an ItemStatsPacket leaves the packet null.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;


internal sealed class SetClientPingCommand : IInjectableCommand<object>
{
    NetworkEventSender dispatcher;

    [Inject]
    public NetworkEventSender NetworkDispatcher { private get { return this.dispatcher; } set { this.dispatcher = value; } }

    ItemStatsPacket packet;

    public Svelto.Command.ICommand Inject(object a)
    {
        this.packet = (a as ItemStatsPacket);

        return this;
    }

	public void Execute()
	{
		this.NetworkDispatcher.SendEvent(NetworkEvents.NetworkEvent.SetClientPing, this.packet);
	}
}
