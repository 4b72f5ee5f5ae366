internal interface IMatchInfoProvider
{
    GameModeType GetGameMode();
    float GetRemainingTime();
    float GetElapsedTime();
}
