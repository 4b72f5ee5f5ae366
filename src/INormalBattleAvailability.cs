internal interface INormalBattleAvailability
{
    GameModeAvailabilityState GetAvailability();
}
