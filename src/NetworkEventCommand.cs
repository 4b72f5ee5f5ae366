/*
 * Command that forwards an ItemStatsPacket to the dispatcher as a SetClientPing event keyed by the
 * packet's slot.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class NetworkEventCommand : IInjectableCommand<object>
{
	ItemStatsPacket _packet;

	[Inject]
	public NetworkEventDispatcher3 Sender { private get; set;}

	public ICommand Inject (object param)
	{
		_packet = (param as ItemStatsPacket);

		return this;
	}

	public void Execute()
	{
		Sender.OnSlotIndexChanged (NetworkEvents.NetworkEvent.SetClientPing, _packet.Slot, _packet);
	}
}
