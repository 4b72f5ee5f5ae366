using Svelto.IoC;

internal sealed class MatchInfoProvider : IMatchInfoProvider
{
    [Inject]
    internal GameTimer MatchTimer { private get; set; }

    public GameModeType GetGameMode()
    {
        return GameModeProvider.GetModeType();
    }

    public float GetRemainingTime()
    {
        return MatchTimer != null ? MatchTimer.GetRemainingTime() : 0f;
    }

    public float GetElapsedTime()
    {
        return MatchTimer != null ? MatchTimer.GetElapsedTime() : 0f;
    }
}
