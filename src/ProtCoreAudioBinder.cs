/// <summary>
/// Plays voice-over audio when transition events fire. Bind stores the target registry and command
/// builder and subscribes four handlers. Unbind removes those four from the service it is given.
/// Bind must run first, because two handlers read the stored registry. Each handler picks an audio
/// event, then builds and runs an audio command with its name. The activation and destruction
/// handlers pick the ally or enemy line by whether the machine is a registered player participant.
/// </summary>
internal sealed class ProtCoreAudioBinder {
	/* Fields */
	private ITargetRegistry _targetRegistry;
	private CommandBuilder _commandBuilder;

	/* Methods */
	public void Bind( TransitionService activatedMachineEvent, ITargetRegistry targetRegistry, CommandBuilder commandBuilder ) {
		_targetRegistry = targetRegistry;
		_commandBuilder = commandBuilder;

		activatedMachineEvent.OnBuildStepStart( this._PreCoreSpawnedVoiceOver );
		activatedMachineEvent.OnCoreSpawned( this._CoreSpawnedVoiceover );
		activatedMachineEvent.OnMachineActivated( this._EnemyHasCore );
		activatedMachineEvent.OnMachineHasBeenDestroyed( this._EnemySpawnOPVoicover );
	}

	public void Unbind( TransitionService activatedMachineEvent ) {
		activatedMachineEvent.UnsubscribeFromOnBuildStepStart( this._PreCoreSpawnedVoiceOver );
		activatedMachineEvent.UnsubscribeFromOnCoreSpawned( this._CoreSpawnedVoiceover );
		activatedMachineEvent.UnsubscribeFromOnMachineActivated( this._EnemyHasCore );
		activatedMachineEvent.UnsubscribeFromOnMachineHasBeenDestroyed( this._EnemySpawnOPVoicover );
	}

	private void _PreCoreSpawnedVoiceOver() {
		_PlayVoiceOver( AudioFabricGameEvents.ProtCore_PreSpawnNot );
	}

	private void _CoreSpawnedVoiceover( UnityEngine.Vector3 coreSpawnedLocation ) {
		_PlayVoiceOver( AudioFabricGameEvents.ProtCore_CoreSpawned );
	}

	/// <summary>
	/// Runs for every activated machine: participants get the ally line, all others the enemy line.
	/// </summary>
	private void _EnemyHasCore( int machineId ) {
		var isParticipantAlly = _targetRegistry.IsParticipant( TargetType.Player, machineId );

		if( isParticipantAlly )
			_PlayVoiceOver( AudioFabricGameEvents.ProtCore_AllyHasCore );
		else
			_PlayVoiceOver( AudioFabricGameEvents.ProtCore_EnemyHasCore );
	}

	/// <summary>
	/// Only the destroyed machine's id decides between the ally and enemy lines.
	/// </summary>
	private void _EnemySpawnOPVoicover( int machineId, int destroyereMachineId ) {
		var isParticipantAlly = _targetRegistry.IsParticipant( TargetType.Player, machineId );

		if( isParticipantAlly )
			_PlayVoiceOver( AudioFabricGameEvents.ProtCore_AllySpawnOPBot );
		else
			_PlayVoiceOver( AudioFabricGameEvents.ProtCore_EnemySpawnOPBot );
	}

	/// <summary>
	/// A new audio command is built for each voice-over.
	/// </summary>
	private void _PlayVoiceOver( AudioFabricGameEvents audioEvent ) {
		var audioCommand = _commandBuilder.Build<AudioCommand>();

		audioCommand.Inject( AudioFabricEvent.Name( audioEvent ) ).Execute();
	}
}
