/*
 * Fills its parameters either from a CubeSpawnInfo through Inject or directly through
 * SetParameters, then asks the ClockCalculator for a clock-cycle amount on Execute. An
 * AwardClockCyclesRequest is sent over the network only when the calculation succeeds and yields
 * more than zero.
 */
using Photon.Enums;

internal sealed class AwardClockCyclesCommand : global::Svelto.Command.IInjectableCommandWithStruct<global::CubeSpawnInfo>, global::Svelto.Command.ICommand
{
	[global::Svelto.IoC.Inject]
	public global::NetworkEventSender NetworkEventSender
	{
		private get
		{
			return this.networkEventSender;
		}
		set
		{
			this.networkEventSender = value;
		}
	}

	[global::Svelto.IoC.Inject]
	public global::ClockCalculator ClockCalculator
	{
		private get
		{
			return this.clockCalculator;
		}
		set
		{
			this.clockCalculator = value;
		}
	}

	public void Execute()
	{
		float clockCycles;
		// Both conditions must hold, so a failed calculation or a result of zero or less sends
		// nothing.
		if (this.ClockCalculator.TryCalculateClockCycles(this.playerId, this.sourceId, this.activationKind, this.count, out clockCycles) && clockCycles > 0f)
		{
			this.packet.Set(this.playerId, clockCycles, this.activationKind);
			this.NetworkEventSender.SendEvent(global::NetworkEvents.NetworkEvent.AwardClockCyclesRequest, this.packet);
		}
	}

	public global::Svelto.Command.ICommand Inject(ref global::CubeSpawnInfo valueBlock)
	{
		// The spawn info fields are reused as carriers: mech becomes the player id,
		// playerWhoDestroyed the source id, cubeID the count and cubeType the activation kind.
		this.playerId = valueBlock.mech;
		this.sourceId = valueBlock.playerWhoDestroyed;
		this.count = valueBlock.cubeID;
		this.activationKind = valueBlock.cubeType;
		return this;
	}

	public void SetParameters(int playerId, int sourceId, uint count, global::ActivationKind activationKind)
	{
		this.playerId = playerId;
		this.sourceId = sourceId;
		this.count = count;
		this.activationKind = activationKind;
	}

	/// <summary>
	/// Built once and overwritten by Set on each send, so its contents reflect the most recent
	/// Execute.
	/// </summary>
	private readonly global::IndexValuePacket packet = new global::IndexValuePacket(-1, 0f);

	private int playerId;

	private int sourceId;

	private global::ActivationKind activationKind;

	private uint count;

	private global::NetworkEventSender networkEventSender;

	private global::ClockCalculator clockCalculator;
}
