/// <summary>
/// Raises a lock-on alert for the player from an injected lock state payload.
/// </summary>
internal sealed class PlayerLockAlertCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
	private LockStateChangedCommand _payload;

	private Simulation.LockOnNotifierEngine _lockOnNotifier;

	private ParentChildIndex _targetResolver;

	public PlayerLockAlertCommand()
	{
	}

	[Svelto.IoC.Inject]
	public Simulation.LockOnNotifierEngine LockOnNotifier
	{
		private get
		{
			return this._lockOnNotifier;
		}
		set
		{
			this._lockOnNotifier = value;
		}
	}

	[Svelto.IoC.Inject]
	public ParentChildIndex TargetResolver
	{
		private get
		{
			return this._targetResolver;
		}
		set
		{
			this._targetResolver = value;
		}
	}

	public Svelto.Command.ICommand Inject(object payload)
	{
		this._payload = (payload as LockStateChangedCommand);
		return this;
	}

	/// <summary>
	/// Maps the sender id to a value through the resolver and stops silently unless that value has
	/// a parent; otherwise it forwards target, sender, duration, alarm lead and target type to the
	/// notifier.
	/// </summary>
	public void Execute()
	{
		int num = this.TargetResolver.GetValue(TargetType.Player, this._payload.SenderID);
		if (!this.TargetResolver.HasParent(TargetType.Player, num))
		{
			return;
		}
		this.LockOnNotifier.SetPlayerLockAlert(this._payload.TargetEntityId, this._payload.SenderID, this._payload.LockOnDuration, this._payload.AlarmLead, this._payload.TargetType);
	}
}
