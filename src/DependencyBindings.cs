/// <summary>
/// Registers four message types when constructed, each paired with an event type and a payload
/// type.
/// </summary>
internal sealed class DependencyBindings : RegistrationBase, IRegistrationInstaller, ServiceHostContext
{
	public DependencyBindings()
	{
		this.Register<MachineSpawnMessage, PlayerProfileEvent, MachineSpawnData>();
		this.Register<ConnectionLostMessage, MessageEvent, string>();
		this.Register<RandomSeedMessage, CounterEvent, int>();
		this.Register<KickedMessage, StringEventHandler, string>();
	}
}
