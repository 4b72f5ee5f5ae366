/*
 * Subscribes to kill events from CubeDamageEvents once dependencies are injected and unsubscribes
 * when the framework is destroyed. When the victim is a registered Player target, it builds a
 * CubeSpawnInfo from the shooter id, the local player id, a count of 1 and the KillBonus kind. It
 * runs AwardClockCyclesCommand with that info, then sends a KillBonusRequest carrying the shooter
 * id.
 */
using System;
using Photon.Enums;

internal sealed class KillBonusHandler : global::IDependencyInjectable, global::Svelto.Context.IWaitForFrameworkDestruction
{
	void global::IDependencyInjectable.OnDependenciesInjected()
	{
		this.MatchEventSource.AddKillListener(new Action<int, int>(this.OnPlayerKilled));
	}

	void global::Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// A new Action over the same instance method equals the one added, since .NET delegate
		// equality compares target and method.
		this.MatchEventSource.RemoveKillListener(new Action<int, int>(this.OnPlayerKilled));
	}

	[global::Svelto.IoC.Inject]
	public global::CubeDamageEvents MatchEventSource
	{
		private get
		{
			return this.matchEventSource;
		}
		set
		{
			this.matchEventSource = value;
		}
	}

	[global::Svelto.IoC.Inject]
	public global::ITargetRegistry EntityRegistry
	{
		private get
		{
			return this.entityRegistry;
		}
		set
		{
			this.entityRegistry = value;
		}
	}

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
	public global::CommandBuilder CommandBuilder
	{
		private get
		{
			return this.commandBuilder;
		}
		set
		{
			this.commandBuilder = value;
		}
	}

	private void OnPlayerKilled(int victimId, int shooterId)
	{
		// Kills of targets that are not players award nothing.
		if (this.EntityRegistry.IsTargetOfType(global::TargetType.Player, victimId))
		{
			this.AwardKillBonus(shooterId);
		}
	}

	private void AwardKillBonus(int shooterId)
	{
		global::CubeSpawnInfo spawnInfo = new global::CubeSpawnInfo(shooterId, this.EntityRegistry.GetLocalPlayerId(), 1u, global::ActivationKind.KillBonus);
		// The command runs at once, and its own award request is sent only for a positive
		// calculated amount, while the KillBonusRequest below is sent in every case.
		this.CommandBuilder.Build<global::AwardClockCyclesCommand>().Inject(ref spawnInfo).Execute();
		this.NetworkEventSender.SendEvent(global::NetworkEvents.NetworkEvent.KillBonusRequest, new global::IntSerializable(shooterId));
	}

	private global::CubeDamageEvents matchEventSource;

	private global::ITargetRegistry entityRegistry;

	private global::NetworkEventSender networkEventSender;

	private global::CommandBuilder commandBuilder;
}
