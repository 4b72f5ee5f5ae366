using NetworkEvents;
using Svelto.IoC;

internal abstract class NetworkInitialisationBase
{
    protected void EnableYellowRoad(IContainer container, CommandBuilder commandBuilder, NetworkEventDispatcher2 eventDispatcher, NetworkEventSender eventSender)
    {
        eventSender.RegisterCommand<CompressedRotation>(NetworkEvent.TeamBaseCaptureStart, commandBuilder.Build<DispatchSelectedCommand>());
        eventSender.RegisterCommand<CompressedRotation>(NetworkEvent.TeamBaseCaptureReset, commandBuilder.Build<ForwardActionCommand>());
        eventSender.RegisterCommand<CompressedRotation>(NetworkEvent.TeamBaseSectionComplete, commandBuilder.Build<SpawnRepeatCommand>());
        eventSender.RegisterCommand<IntPacket>(NetworkEvent.SurrenderVoteStarted, commandBuilder.Build<ProcessRequestCommand>());
        eventSender.RegisterCommand<ByteValueSerializer>(NetworkEvent.GameWon, commandBuilder.Build<GameWonCommand>());
        eventSender.RegisterCommand<ByteValueSerializer>(NetworkEvent.GameLost, commandBuilder.Build<DefeatCommand>());
        eventSender.RegisterCommand<MechSpawnData>(NetworkEvent.FreeRespawnPoint, commandBuilder.Build<PlayerHealthCommand>());
        eventSender.RegisterCommand<PlayerRegistrationData>(NetworkEvent.RegisterNewMachine, commandBuilder.Build<PlayerRegistrationCommand>());
        eventSender.RegisterCommand<PlayerRegistrationData>(NetworkEvent.RegisterExistingMachine, commandBuilder.Build<PlayerRegistrationCommand>());
        eventSender.RegisterCommand<IntSerializable>(NetworkEvent.ClientUnregistered, commandBuilder.Build<PlayerRemovalCommand>());
        eventSender.RegisterCommand<MachineStateMessage>(NetworkEvent.FireWeaponEffect, commandBuilder.Build<FireWeaponCommand>());
        eventSender.RegisterCommand<FireActionMessage>(NetworkEvent.FireMiss, commandBuilder.Build<MachineHitCommand>());
        eventSender.RegisterCommand<ByteValueSerializer>(NetworkEvent.RemoteEnemySpotted, commandBuilder.Build<PlayerStatsCommand>());
        eventSender.RegisterCommand<LockStateChangedCommand>(NetworkEvent.LockOnNotificationBroadcast, commandBuilder.Build<PlayerLockAlertCommand>());
        eventSender.RegisterCommand<TeleportMessage>(NetworkEvent.ActivateTeleportEffect, commandBuilder.Build<DispatchCommand>());
        eventSender.RegisterCommand<NetworkMessageBuilder>(NetworkEvent.ActivateReadyEffect, commandBuilder.Build<PayloadDispatchCommand>());
        eventSender.RegisterCommand<ClockCycleAward>(NetworkEvent.AwardedClockCyclesConfirmed, commandBuilder.Build<ApplyCubeRotationCommand>());
        eventSender.RegisterCommand<CubeBatchData>(NetworkEvent.AwardedClockCyclesPerPlayerList, commandBuilder.Build<ApplyCubeSettingsCommand>());
        eventSender.RegisterCommand<ItemStatsPacket>(NetworkEvent.GetClientPings, commandBuilder.Build<SetClientPingCommand>());
        eventSender.RegisterCommand<ItemStatsPacket>(NetworkEvent.SetClientPing, commandBuilder.Build<UpdatePingCommand>());
        eventSender.RegisterCommand<ImpactStateSerializer>(NetworkEvent.OnServerReceivedInputChange, commandBuilder.Build<ItemCommand>());
        eventSender.RegisterCommand<PlayerBuffsPacket>(NetworkEvent.SendPlayerBuffs, commandBuilder.Build<ForwardCommand>());
        eventSender.RegisterCommand<BoolPairData>(NetworkEvent.SetShieldStates, commandBuilder.Build<DispatchPayloadCommand>());
        eventSender.RegisterCommand<CommandPayload>(NetworkEvent.SpawnShield, commandBuilder.Build<ShieldSpawnCommand>());
        eventSender.RegisterCommand<WeaponCommandData>(NetworkEvent.SetRespawnWaitingTime, commandBuilder.Build<ForwardingCommand>());
    }
}
