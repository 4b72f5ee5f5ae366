using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;

internal sealed class MatchScoreService : IDependencyInjectable, IWaitForFrameworkDestruction
{
    private readonly Dictionary<int, int> _teamScores = new Dictionary<int, int>();
    private Action<int, int> _scoreChanged = delegate { };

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

    public void AddScoreChangedListener(Action<int, int> listener)
    {
        _scoreChanged += listener;
    }

    public void RemoveScoreChangedListener(Action<int, int> listener)
    {
        _scoreChanged -= listener;
    }

    public int GetScore(int team)
    {
        int score;
        _teamScores.TryGetValue(team, out score);
        return score;
    }

    public void AddScore(int team, int points)
    {
        int score = GetScore(team) + points;
        _teamScores[team] = score;
        _scoreChanged(team, score);
    }

    private void OnPlayerKilled(int killedPlayer, int killerPlayer)
    {
        int killerTeam;
        if (Teams.TryGetTeam(killerPlayer, out killerTeam) && !Teams.AreTeamMates(killerPlayer, killedPlayer))
        {
            AddScore(killerTeam, 1);
        }
    }
}
