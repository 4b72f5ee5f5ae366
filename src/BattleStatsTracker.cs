using System.Collections.Generic;
using Svelto.IoC;

internal sealed class BattleStatsTracker : IDependencyInjectable
{
    private readonly Dictionary<int, int> _kills = new Dictionary<int, int>();
    private readonly Dictionary<int, int> _deaths = new Dictionary<int, int>();

    [Inject]
    internal DeathEvents DeathEvents { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        if (DeathEvents != null)
        {
            DeathEvents.AddListener(OnDeath);
        }
    }

    public int GetKills(int playerId)
    {
        int kills;
        return _kills.TryGetValue(playerId, out kills) ? kills : 0;
    }

    public int GetDeaths(int playerId)
    {
        int deaths;
        return _deaths.TryGetValue(playerId, out deaths) ? deaths : 0;
    }

    private void OnDeath(int victimId, int killerId)
    {
        _deaths[victimId] = GetDeaths(victimId) + 1;
        if (killerId != victimId)
        {
            _kills[killerId] = GetKills(killerId) + 1;
        }
    }
}
