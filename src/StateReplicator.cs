using System.Collections.Generic;

internal sealed class StateReplicator
{
    private readonly Dictionary<int, uint> _states = new Dictionary<int, uint>();
    private readonly HashSet<int> _pendingTargets = new HashSet<int>();

    public void SetTargetState(int id, uint state)
    {
        _states[id] = state;
    }

    public void ClearTargetState(int id)
    {
        _states.Remove(id);
        _pendingTargets.Remove(id);
    }

    public void Replicate(int targetId, bool pending)
    {
        if (pending)
        {
            _pendingTargets.Add(targetId);
        }
        else
        {
            _pendingTargets.Remove(targetId);
        }
    }
}
