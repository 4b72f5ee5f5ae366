/*
 * A command that takes a weapon selection and releases its target. It stops the spotted-enemy
 * tracker ignoring the target, clears the target's usage, replicates its state when it is not a
 * registered player, and finally broadcasts the target id. Inject must run before Execute, because
 * Execute reads the stored selection.
 */
using Mothership;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class ExecuteCubeActionCommand : IInjectableCommand<object>, IInjectableCommand, ICommand
{
	public ExecuteCubeActionCommand()
	{
	}

	ICommand Svelto.Command.IInjectableCommand<object>.Inject(object other)
	{
		// Accepts any object; only an IWeaponSelection is kept, and any other type stores null.
		this.weaponSelection = (other as IWeaponSelection);
		return this;
	}

	void ICommand.Execute()
	{
		int targetId = this.weaponSelection.TargetId;
		this.EquipService.StopIgnoringTarget(targetId);
		this.UsageService.ClearUsage(targetId);
		// Replication with the true flag runs only for targets that are not registered as players.
		if (!this.PlayerQuery.IsRegistered(TargetType.Player, targetId))
		{
			this.ItemService.Replicate(targetId, true);
		}
		// Dispatched last, after the tracker, usage and replication steps, so listeners run after
		// those steps have finished.
		this.EventDispatcher.Dispatch(ref targetId);
	}

	[Inject]
	internal ITargetRegistry PlayerQuery
	{
		private get
		{
			return this.targetRegistry;
		}
		set
		{
			this.targetRegistry = value;
		}
	}

	[Inject]
	internal GameObjectMap PlayerStateStore
	{
		private get
		{
			return this.gameObjectMap;
		}
		set
		{
			this.gameObjectMap = value;
		}
	}

	[Inject]
	internal SpottedEnemyTracker EquipService
	{
		private get
		{
			return this.spottedEnemyTracker;
		}
		set
		{
			this.spottedEnemyTracker = value;
		}
	}

	[Inject]
	internal StateReplicator ItemService
	{
		private get
		{
			return this.stateReplicator;
		}
		set
		{
			this.stateReplicator = value;
		}
	}

	[Inject]
	internal IUsageService UsageService
	{
		private get
		{
			return this.usageService;
		}
		set
		{
			this.usageService = value;
		}
	}

	[Inject]
	internal IntObservable EventDispatcher
	{
		private get
		{
			return this.eventDispatcher;
		}
		set
		{
			this.eventDispatcher = value;
		}
	}

	private IWeaponSelection weaponSelection;

	private ITargetRegistry targetRegistry;

	private GameObjectMap gameObjectMap;

	private SpottedEnemyTracker spottedEnemyTracker;

	private StateReplicator stateReplicator;

	private IUsageService usageService;

	private IntObservable eventDispatcher;
}
