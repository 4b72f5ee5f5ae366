/// <summary>
/// Declares an empty context class and a command that turns a fire action message into a hit
/// notification. The command gets its services injected, then its message through Inject, which
/// must come before Execute. Execute finds the machine that is the weapon's parent. Only if such a
/// parent exists and passes the placement validity check does it build a HitInfo from the message
/// and dispatch it to the hit observable.
/// </summary>
internal sealed class EmptyContext {}

/// <summary>
/// Execute the hit, by passing the injected data
/// </summary>
internal sealed class MachineHitCommand : Svelto.Command.IInjectableCommand<object> {
	/* Fields */
	/// <summary>
	///  injected data model
	/// </summary>
	private FireActionMessage _hitModel;

	private ITargetRegistry _targetRegistry;

	private PlacementRules _placementRules;

	private ParentChildIndex _parentChildIndex;

	private HitInfoObservable _hardpointHitEvent;

	/* Properties */
	[Svelto.IoC.Inject] public ITargetRegistry TargetRegistry {
		private get { return _targetRegistry; }
		set { _targetRegistry = value; }
	}

	[Svelto.IoC.Inject] public PlacementRules PlacementRules {
		private get { return _placementRules; }
		set { _placementRules = value; }
	}

	[Svelto.IoC.Inject] public ParentChildIndex ParentChildIndex {
		private get { return _parentChildIndex; }
		set { _parentChildIndex = value; }
	}

	[Svelto.IoC.Inject] public HitInfoObservable HitObservable {
		private get { return _hardpointHitEvent; }
		set { _hardpointHitEvent = value; }
	}

	/* Methods */
	/// <summary>
	///Inject the model inside the command
	/// </summary>
	/// <param name="value">the model used for this hit</param>
	public Svelto.Command.ICommand Inject(object value) {
		// The as-cast gives null for any other type, and Execute would then throw on its first
		// access to _hitModel.
		_hitModel = value as FireActionMessage;
		return this;
	}

	public void Execute() {
		// A weapon index with no parent machine yields no hit and no dispatch.
		var hasParentMachine = _parentChildIndex.HasParent( TargetType.Player, _hitModel.weaponIndex );
		if( !hasParentMachine )
			return;

		var machineId = _parentChildIndex.GetParent( TargetType.Player, _hitModel.weaponIndex );

		if( _placementRules.IsMachineValid( TargetType.Player, machineId ) ) {
			// Any machine that is not a registered player participant counts as an enemy.
			bool isEnemy = !_targetRegistry.IsParticipant( TargetType.Player, machineId );

			// The rotation faces along the target surface normal; the remaining boolean and null
			// arguments are the same for every hit.
			var rotation = UnityEngine.Quaternion.LookRotation( _hitModel.targetNormal );
			var hitInfo = new Simulation.HitInfo( _hitModel.targetType,
				_hitModel.itemDescriptor,
				isEnemy,
				_hitModel.isPrimary,
				_hitModel.isSecondary,
				_hitModel.targetPosition,
				rotation,
				_hitModel.targetNormal,
				false,
				false,
				false,
				false,
				null,
				true,
				true );

			_hardpointHitEvent.Dispatch( ref hitInfo );
		}
	}
}
