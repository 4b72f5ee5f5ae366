using System.Collections.Generic;

internal sealed class IMatchState
{
    private readonly Dictionary<int, string> _namesByPlayer = new Dictionary<int, string>();
    private readonly HashSet<string> _fabricUsers = new HashSet<string>();

    public void RegisterPlayer(int playerId, string playerName, bool isFabricUser)
    {
        _namesByPlayer[playerId] = playerName;
        if (isFabricUser)
        {
            _fabricUsers.Add(playerName);
        }
        else
        {
            _fabricUsers.Remove(playerName);
        }
    }

    public string GetPlayerName(int playerId)
    {
        return _namesByPlayer[playerId];
    }

    public string GetName(int playerId)
    {
        return GetPlayerName(playerId);
    }

    public string GetPlayerNameByIndex(int playerId)
    {
        return GetPlayerName(playerId);
    }

    public string GetPlayerNameById(int playerId)
    {
        return GetPlayerName(playerId);
    }

    public bool IsPlayerFabricUser(string playerName)
    {
        return _fabricUsers.Contains(playerName);
    }

    public void RemovePlayer(int playerId)
    {
        string playerName;
        if (_namesByPlayer.TryGetValue(playerId, out playerName))
        {
            _namesByPlayer.Remove(playerId);
            _fabricUsers.Remove(playerName);
        }
    }
}
