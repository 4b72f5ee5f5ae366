internal interface IRankedBattleAvailability
{
    GameModeAvailabilityState GetAvailability();
}
