internal enum PlatoonQueueState
{
    NotQueued,
    WaitingForLocalReadyStatus,
    WaitingForRemoteReadyStatus,
    ReadyForBattle
}
