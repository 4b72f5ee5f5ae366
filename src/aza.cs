using NetworkEvents;
using Svelto.IoC;

internal abstract class aza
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
    }
}
