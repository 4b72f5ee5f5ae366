using System.Collections.Generic;

internal sealed class TeamStatsService
{
    public delegate void StatsCallback(float value);

    public delegate void agp();

    public delegate void agr();

    private readonly Dictionary<int, StatsCallback> _statsListeners = new Dictionary<int, StatsCallback>();
    private readonly Dictionary<int, agp> _teamListeners = new Dictionary<int, agp>();
    private readonly Dictionary<int, agr> _secondaryListeners = new Dictionary<int, agr>();

    public void nkj(int team, StatsCallback listener)
    {
        StatsCallback current;
        _statsListeners.TryGetValue(team, out current);
        _statsListeners[team] = current + listener;
    }

    public void nkk(int team, StatsCallback listener)
    {
        StatsCallback current;
        if (_statsListeners.TryGetValue(team, out current))
        {
            _statsListeners[team] = current - listener;
        }
    }

    public void nkl(int team, agp listener)
    {
        agp current;
        _teamListeners.TryGetValue(team, out current);
        _teamListeners[team] = current + listener;
    }

    public void nkm(int team, agp listener)
    {
        agp current;
        if (_teamListeners.TryGetValue(team, out current))
        {
            _teamListeners[team] = current - listener;
        }
    }

    public void nkt(int team, agr listener)
    {
        agr current;
        _secondaryListeners.TryGetValue(team, out current);
        _secondaryListeners[team] = current + listener;
    }

    public void nku(int team, agr listener)
    {
        agr current;
        if (_secondaryListeners.TryGetValue(team, out current))
        {
            _secondaryListeners[team] = current - listener;
        }
    }
}
