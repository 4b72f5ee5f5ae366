using System.Collections.Generic;
using Svelto.IoC;

internal sealed class PlayerInfoRegistry : IDependencyInjectable
{
    private readonly Dictionary<int, string> _names = new Dictionary<int, string>();

    [Inject]
    internal CubeEventsRegistry PlayerEvents { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        if (PlayerEvents != null)
        {
            PlayerEvents.AddRegisteredListener(OnPlayerRegistered);
            PlayerEvents.SubscribePlayerLeft(OnPlayerLeft);
        }
    }

    public bool IsRegistered(int playerId)
    {
        return _names.ContainsKey(playerId);
    }

    public string GetPlayerName(int playerId)
    {
        string playerName;
        return _names.TryGetValue(playerId, out playerName) ? playerName : string.Empty;
    }

    private void OnPlayerRegistered(ItemRecord record)
    {
        _names[record.Id] = record.Name;
    }

    private void OnPlayerLeft(ItemRecord record)
    {
        _names.Remove(record.Id);
    }
}
