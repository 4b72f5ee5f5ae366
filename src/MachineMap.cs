using System.Collections.Generic;

internal sealed class MachineMap
{
    private readonly Dictionary<int, int> _playerByMachine = new Dictionary<int, int>();
    private readonly Dictionary<int, int> _machineByPlayer = new Dictionary<int, int>();

    public void Register(int machineId, int playerId)
    {
        Unregister(machineId);
        _playerByMachine[machineId] = playerId;
        _machineByPlayer[playerId] = machineId;
    }

    public void Unregister(int machineId)
    {
        int playerId;
        if (_playerByMachine.TryGetValue(machineId, out playerId))
        {
            _playerByMachine.Remove(machineId);
            _machineByPlayer.Remove(playerId);
        }
    }

    public bool TryGetPlayer(int machineId, out int playerId)
    {
        return _playerByMachine.TryGetValue(machineId, out playerId);
    }

    public bool TryGetMachine(int playerId, out int machineId)
    {
        return _machineByPlayer.TryGetValue(playerId, out machineId);
    }

    public ICollection<int> Machines
    {
        get { return _playerByMachine.Keys; }
    }
}
