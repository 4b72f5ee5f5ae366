using Svelto.Context;
using Svelto.IoC;

internal sealed class MatchScoreService : RunningTotals<int>, IDependencyInjectable, IWaitForFrameworkDestruction
{
    [Inject]
    internal CombatEventSource Combat { private get; set; }

    [Inject]
    internal MatchTeamRegistry Teams { private get; set; }

    public void OnDependenciesInjected()
    {
        Combat.AddIntPairListener(OnPlayerKilled);
    }

    public void OnFrameworkDestroyed()
    {
        Combat.RemoveIntPairListener(OnPlayerKilled);
    }

    private void OnPlayerKilled(int killedPlayer, int killerPlayer)
    {
        int killerTeam;
        if (Teams.TryGetTeam(killerPlayer, out killerTeam) && !Teams.AreTeamMates(killerPlayer, killedPlayer))
        {
            AddToTotal(killerTeam, 1);
        }
    }
}
