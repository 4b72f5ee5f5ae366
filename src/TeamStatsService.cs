using System.Collections.Generic;

internal sealed class TeamStatsService
{
    public delegate void StatsCallback(float value);

    public delegate void TeamEventCallback();

    public delegate void TeamSecondaryEventCallback();

    private readonly Dictionary<int, StatsCallback> _statsListeners = new Dictionary<int, StatsCallback>();
    private readonly Dictionary<int, TeamEventCallback> _teamListeners = new Dictionary<int, TeamEventCallback>();
    private readonly Dictionary<int, TeamSecondaryEventCallback> _secondaryListeners = new Dictionary<int, TeamSecondaryEventCallback>();
    private readonly Dictionary<int, float> _progress = new Dictionary<int, float>();

    public void AddStatsListener(int team, StatsCallback listener)
    {
        StatsCallback current;
        _statsListeners.TryGetValue(team, out current);
        _statsListeners[team] = current + listener;
    }

    public void RemoveStatsListener(int team, StatsCallback listener)
    {
        StatsCallback current;
        if (_statsListeners.TryGetValue(team, out current))
        {
            _statsListeners[team] = current - listener;
        }
    }

    public void AddTeamEventListener(int team, TeamEventCallback listener)
    {
        TeamEventCallback current;
        _teamListeners.TryGetValue(team, out current);
        _teamListeners[team] = current + listener;
    }

    public void RemoveTeamEventListener(int team, TeamEventCallback listener)
    {
        TeamEventCallback current;
        if (_teamListeners.TryGetValue(team, out current))
        {
            _teamListeners[team] = current - listener;
        }
    }

    public void AddTeamSecondaryEventListener(int team, TeamSecondaryEventCallback listener)
    {
        TeamSecondaryEventCallback current;
        _secondaryListeners.TryGetValue(team, out current);
        _secondaryListeners[team] = current + listener;
    }

    public void RemoveTeamSecondaryEventListener(int team, TeamSecondaryEventCallback listener)
    {
        TeamSecondaryEventCallback current;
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
        TeamEventCallback listeners;
        if (_teamListeners.TryGetValue(team, out listeners) && listeners != null)
        {
            listeners();
        }
    }

    public void AltitudeChanged(int team)
    {
        TeamSecondaryEventCallback listeners;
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
