using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;

internal class MatchPlayerRegistry : IDependencyInjectable, IWaitForFrameworkDestruction
{
    private readonly Dictionary<int, string> _names = new Dictionary<int, string>();
    private Action<int> _registered = delegate { };
    private Action<int> _unregistered = delegate { };

    [Inject]
    internal CubeEventsRegistry PlayerEvents { private get; set; }

    public void OnDependenciesInjected()
    {
        PlayerEvents.AddRegisteredListener(OnPlayerRegistered);
        PlayerEvents.SubscribePlayerLeft(OnPlayerLeft);
    }

    public void OnFrameworkDestroyed()
    {
        PlayerEvents.RemoveRegisteredListener(OnPlayerRegistered);
        PlayerEvents.UnsubscribePlayerLeft(OnPlayerLeft);
    }

    public int Count
    {
        get { return _names.Count; }
    }

    public void AddRegisteredListener(Action<int> listener)
    {
        _registered += listener;
    }

    public void RemoveRegisteredListener(Action<int> listener)
    {
        _registered -= listener;
    }

    public void AddUnregisteredListener(Action<int> listener)
    {
        _unregistered += listener;
    }

    public void RemoveUnregisteredListener(Action<int> listener)
    {
        _unregistered -= listener;
    }

    public void Register(int playerId, string playerName)
    {
        bool isNew = !_names.ContainsKey(playerId);
        _names[playerId] = playerName;
        if (isNew)
        {
            _registered(playerId);
        }
    }

    public void Unregister(int playerId)
    {
        if (_names.Remove(playerId))
        {
            _unregistered(playerId);
        }
    }

    public bool IsRegistered(int playerId)
    {
        return _names.ContainsKey(playerId);
    }

    public bool TryGetName(int playerId, out string playerName)
    {
        return _names.TryGetValue(playerId, out playerName);
    }

    public List<int> GetPlayerIds()
    {
        return new List<int>(_names.Keys);
    }

    private void OnPlayerRegistered(ItemRecord record)
    {
        Register(record.Id, record.Name);
    }

    private void OnPlayerLeft(ItemRecord record)
    {
        Unregister(record.Id);
    }
}
