using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;

internal sealed class MatchStatsService : IDependencyInjectable, IWaitForFrameworkDestruction
{
    private readonly Dictionary<int, int> _kills = new Dictionary<int, int>();
    private readonly Dictionary<int, int> _deaths = new Dictionary<int, int>();

    [Inject]
    internal CombatEventSource Combat { private get; set; }

    public void OnDependenciesInjected()
    {
        Combat.AddIntPairListener(OnPlayerKilled);
    }

    public void OnFrameworkDestroyed()
    {
        Combat.RemoveIntPairListener(OnPlayerKilled);
    }

    public int GetKills(int playerId)
    {
        int kills;
        _kills.TryGetValue(playerId, out kills);
        return kills;
    }

    public int GetDeaths(int playerId)
    {
        int deaths;
        _deaths.TryGetValue(playerId, out deaths);
        return deaths;
    }

    private void OnPlayerKilled(int killedPlayer, int killerPlayer)
    {
        _deaths[killedPlayer] = GetDeaths(killedPlayer) + 1;
        if (killerPlayer != killedPlayer)
        {
            _kills[killerPlayer] = GetKills(killerPlayer) + 1;
        }
    }
}
