/*
 * Stores cube counts per target type and id in a two-level dictionary. Register creates the inner
 * map on first use and overwrites an existing id; Resolve throws KeyNotFoundException if either
 * key was never registered.
 */
using System.Collections.Generic;

sealed class TargetHandlerRegistry
{
    private Dictionary<TargetType, Dictionary<int, CubeTypeCounter.CubeCounts>> _countsByTarget = new Dictionary<TargetType, Dictionary<int, CubeTypeCounter.CubeCounts>>();

    public void Register(TargetType targetType, int id, CubeTypeCounter.CubeCounts counts)
    {
        if (!_countsByTarget.ContainsKey(targetType))
        {
            _countsByTarget[targetType] = new Dictionary<int, CubeTypeCounter.CubeCounts>();
        }
        _countsByTarget[targetType][id] = counts;
    }

    public CubeTypeCounter.CubeCounts Resolve(TargetType targetType, int id)
    {
        return _countsByTarget[targetType][id];
    }
}
