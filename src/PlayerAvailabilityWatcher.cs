/// <summary>
/// Listens for target-removed events from CubeDamageEvents once dependencies are injected, and
/// stops listening when the framework is destroyed. When the removed id is the local player's
/// Player target, it builds and runs a SendBonusFlushCommand. Removals of other targets are
/// ignored.
/// </summary>
internal sealed class PlayerAvailabilityWatcher : global::IDependencyInjectable, global::Svelto.Context.IWaitForFrameworkDestruction
{
	private global::CubeDamageEvents eventRegistry;

	private global::ITargetRegistry playerValidator;

	private global::CommandBuilder builder;

	void global::IDependencyInjectable.OnDependenciesInjected()
	{
		this.EventRegistry.AddTargetRemovedListener(new global::System.Action<int>(this.OnPlayerEvent));
	}

	void global::Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// A new delegate to the same method and instance compares equal to the one added, so this
		// removes that listener.
		this.EventRegistry.RemoveTargetRemovedListener(new global::System.Action<int>(this.OnPlayerEvent));
	}

	[global::Svelto.IoC.Inject]
	internal global::CubeDamageEvents EventRegistry
	{
		private get
		{
			return this.eventRegistry;
		}
		set
		{
			this.eventRegistry = value;
		}
	}

	[global::Svelto.IoC.Inject]
	internal global::ITargetRegistry PlayerValidator
	{
		private get
		{
			return this.playerValidator;
		}
		set
		{
			this.playerValidator = value;
		}
	}

	[global::Svelto.IoC.Inject]
	internal global::CommandBuilder Builder
	{
		private get
		{
			return this.builder;
		}
		set
		{
			this.builder = value;
		}
	}

	private void OnPlayerEvent(int ownID)
	{
		if (this.PlayerValidator.IsLocalPlayer(global::TargetType.Player, ownID))
		{
			global::SendBonusFlushCommand command = this.Builder.Build<global::SendBonusFlushCommand>();
			command.Execute();
		}
	}
}
