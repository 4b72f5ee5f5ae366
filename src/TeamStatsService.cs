using System.Collections.Generic;

internal sealed class TeamStatsService
{
    public delegate void StatsCallback(float value);

    public delegate void agp();

    public delegate void agr();

    private readonly Dictionary<int, StatsCallback> _statsListeners = new Dictionary<int, StatsCallback>();
    private readonly Dictionary<int, agp> _teamListeners = new Dictionary<int, agp>();
    private readonly Dictionary<int, agr> _secondaryListeners = new Dictionary<int, agr>();
    private readonly Dictionary<int, float> _progress = new Dictionary<int, float>();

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

    public void Select(int team)
    {
        float progress;
        _progress.TryGetValue(team, out progress);
        NotifyStats(team, progress);
    }

    public void HandleAction(int team)
    {
        _progress[team] = 0f;
        NotifyStats(team, 0f);
    }

    public void IncrementModuleTick(int team, float increment)
    {
        float progress;
        _progress.TryGetValue(team, out progress);
        progress += increment;
        _progress[team] = progress;
        NotifyStats(team, progress);
    }

    public void AltitudeChange(int team)
    {
        agp listeners;
        if (_teamListeners.TryGetValue(team, out listeners) && listeners != null)
        {
            listeners();
        }
    }

    public void AltitudeChanged(int team)
    {
        agr listeners;
        if (_secondaryListeners.TryGetValue(team, out listeners) && listeners != null)
        {
            listeners();
        }
    }

    private void NotifyStats(int team, float value)
    {
        StatsCallback listeners;
        if (_statsListeners.TryGetValue(team, out listeners) && listeners != null)
        {
            listeners(value);
        }
    }
}
