/// <summary>
/// Implements CommandDispatcher with neutral behaviour: both multipliers return 1, and the buff and
/// team methods do nothing. Its one active task is logging a fixed resolved message each time the
/// injected FrameworkEvents fires. It subscribes once the framework is initialized and unsubscribes
/// on destruction, so CallbackRegistry must be injected before initialization.
/// </summary>
internal sealed class FrameworkStateLogger : global::CommandDispatcher, global::Svelto.Context.IWaitForFrameworkDestruction, global::Svelto.Context.IWaitForFrameworkInitialization
{
	private global::FrameworkEvents frameworkEvents;

	float global::CommandDispatcher.GetDamageMultiplier(int ownerId)
	{
		return 1f;
	}

	float global::CommandDispatcher.GetHealthMultiplier(int ownerId)
	{
		return 1f;
	}

	void global::CommandDispatcher.ApplyBuffs(int ownerId, global::PlayerBuffsData buffsData)
	{
	}

	void global::CommandDispatcher.ChangeBuff(global::BuffChangeData inputData)
	{
	}

	void global::CommandDispatcher.RegisterTeams(global::Svelto.DataStructures.FasterList<global::InventoryItem> nonPlayerTeams, int playerTeamID)
	{
	}

	void global::Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		this.CallbackRegistry.AddListener(new global::System.Action(this.LogFrameworkEvent));
	}

	void global::Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// A new delegate for the same method on the same instance compares equal to the one added,
		// so this removes the earlier listener.
		this.CallbackRegistry.RemoveListener(new global::System.Action(this.LogFrameworkEvent));
	}

	[global::Svelto.IoC.Inject]
	public global::FrameworkEvents CallbackRegistry
	{
		private get
		{
			return this.frameworkEvents;
		}
		set
		{
			this.frameworkEvents = value;
		}
	}

	public void LogFrameworkEvent()
	{
		global::Utility.Console.Log(global::StringResolver.ResolveString(1518555622));
	}
}
