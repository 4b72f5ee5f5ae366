using System.Collections.Generic;

internal sealed class PlayerIdRegistry
{
    private readonly HashSet<int> _playerIds = new HashSet<int>();

    public void Add(int playerId)
    {
        _playerIds.Add(playerId);
    }

    public void Remove(int playerId)
    {
        _playerIds.Remove(playerId);
    }
}
