internal sealed class DependencyBindings : RegistrationBase, IRegistrationInstaller, ServiceHostContext
{
	public DependencyBindings()
	{
		this.Register<ProfileEventSource, PlayerProfileEvent, ProfileEventArgs>();
		this.Register<MessageEventSource, MessageEvent, string>();
		this.Register<CounterEventSource, CounterEvent, int>();
		this.Register<StringEventSource, StringEventHandler, string>();
	}
}
