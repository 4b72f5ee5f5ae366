using System.Collections.Generic;

internal sealed class LockOnTargetRegistry
{
    readonly Dictionary<int, int> _targetByShooter = new Dictionary<int, int>();

    public void Register(int shooterId, int targetId)
    {
        _targetByShooter[shooterId] = targetId;
    }

    public void Unregister(int shooterId)
    {
        _targetByShooter.Remove(shooterId);
    }

    public bool TryGetTarget(int shooterId, out int targetId)
    {
        return _targetByShooter.TryGetValue(shooterId, out targetId);
    }
}
