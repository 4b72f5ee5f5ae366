using System;
using System.Collections.Generic;
using Svelto.IoC;

internal sealed class KillFeedController : IDependencyInjectable
{
    private const int MaxEntries = 5;

    private readonly List<KeyValuePair<string, string>> _entries = new List<KeyValuePair<string, string>>();
    private Action _feedChanged;

    [Inject]
    internal DeathEvents DeathEvents { private get; set; }

    [Inject]
    internal PlayerInfoRegistry Players { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        if (DeathEvents != null)
        {
            DeathEvents.AddListener(OnDeath);
        }
    }

    public IList<KeyValuePair<string, string>> entries
    {
        get { return _entries.AsReadOnly(); }
    }

    public void AddFeedChangedListener(Action listener)
    {
        _feedChanged += listener;
    }

    public void RemoveFeedChangedListener(Action listener)
    {
        _feedChanged -= listener;
    }

    private void OnDeath(int victimId, int killerId)
    {
        _entries.Add(new KeyValuePair<string, string>(NameOf(killerId), NameOf(victimId)));
        if (_entries.Count > MaxEntries)
        {
            _entries.RemoveAt(0);
        }
        if (_feedChanged != null)
        {
            _feedChanged();
        }
    }

    private string NameOf(int playerId)
    {
        if (Players != null && Players.IsRegistered(playerId))
        {
            return Players.GetPlayerName(playerId);
        }
        return playerId.ToString();
    }
}
