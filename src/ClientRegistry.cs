using System.Collections.Generic;

internal sealed class ClientRegistry
{
    private readonly Dictionary<int, int> _machineByPlayer = new Dictionary<int, int>();
    private readonly Dictionary<int, List<RigidbodyStripper>> _bodiesByPlayer = new Dictionary<int, List<RigidbodyStripper>>();
    private readonly Dictionary<int, PlayerHistoryBuffer<RemoteInputData>> _inputHistoryByPlayer = new Dictionary<int, PlayerHistoryBuffer<RemoteInputData>>();
    private const int InputHistoryCapacity = 32;

    public void RegisterPlayerMachine(int playerId, int machineId, List<RigidbodyStripper> bodies)
    {
        _machineByPlayer[playerId] = machineId;
        _bodiesByPlayer[playerId] = bodies;
        if (!_inputHistoryByPlayer.ContainsKey(playerId))
        {
            _inputHistoryByPlayer[playerId] = new PlayerHistoryBuffer<RemoteInputData>(InputHistoryCapacity);
        }
    }

    public PlayerHistoryBuffer<RemoteInputData> GetInputHistory(int playerId)
    {
        PlayerHistoryBuffer<RemoteInputData> history;
        _inputHistoryByPlayer.TryGetValue(playerId, out history);
        return history;
    }

    public void RemovePlayer(int playerId)
    {
        _machineByPlayer.Remove(playerId);
        _bodiesByPlayer.Remove(playerId);
        _inputHistoryByPlayer.Remove(playerId);
    }

    public void RemoveMachine(int machineId)
    {
        List<int> players = new List<int>();
        foreach (KeyValuePair<int, int> entry in _machineByPlayer)
        {
            if (entry.Value == machineId)
            {
                players.Add(entry.Key);
            }
        }
        for (int i = 0; i < players.Count; i++)
        {
            RemovePlayer(players[i]);
        }
    }
}
