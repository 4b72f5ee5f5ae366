using System.Collections.Generic;

internal sealed class AliveChecker
{
    private readonly Dictionary<int, string> _removedPlayers = new Dictionary<int, string>();

    public bool IsPlayerAlive(int playerId)
    {
        return !_removedPlayers.ContainsKey(playerId);
    }

    public void RemovePlayer(int playerId, string playerName)
    {
        _removedPlayers[playerId] = playerName;
    }
}
