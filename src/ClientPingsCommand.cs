/*
 * Command that takes an ItemStatsPacket, copies its sender id into Slot, and forwards it to the
 * dispatcher as a GetClientPings event keyed by the packet's Rank. Inject must run before Execute.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ClientPingsCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
	private ItemStatsPacket packet;

	[Inject]
	public NetworkEventDispatcher3 Dispatcher
	{
		private get;
		set;
	}

	public ICommand Inject(object arg)
	{
		this.packet = (arg as ItemStatsPacket);
		this.packet.Slot = this.packet.senderPlayerId;
		return this;
	}

	public void Execute()
	{
		this.Dispatcher.OnRankIndexChanged(NetworkEvents.NetworkEvent.GetClientPings, this.packet.Rank, this.packet);
	}
}
