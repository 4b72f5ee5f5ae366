/*
 * Confirms a clock-cycle award for one index: Inject stores the packet, then Execute sends the
 * updated total through the network dispatcher.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class AwardClockCyclesCommand2 : IInjectableCommand<object>
{
	IndexValuePacket _event;

	public ICommand Inject(object o)
	{
		_event = o as IndexValuePacket;
		return this;
	}

	public void Execute()
	{
		// Sends the new total, not the increment: 100 held plus a packet value of 25 gives 125.
		var @params = new ClockCycleAward(_event.GetIndex(), ClockCycleCalculator.ClockCyclesOfMachine(_event.GetIndex()) + _event.GetValue());
		NetworkDispatcher.OnPlayerIndexChanged(NetworkEvents.NetworkEvent.AwardedClockCyclesConfirmed, _event.GetIndex(), @params);
	}

	[Inject] internal NetworkEventDispatcher3 NetworkDispatcher { private get; set; }
	[Inject] internal ClockCalculator ClockCycleCalculator { private get; set; }
}
