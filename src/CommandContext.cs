using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class CommandContext
{
    private DeadCubeEffectData _effectData;
    private readonly Dictionary<TargetType, Dictionary<int, float>> _lastHitTimes = new Dictionary<TargetType, Dictionary<int, float>>();

    public void ConfigureEffectData(DeadCubeEffectData effectData)
    {
        _effectData = effectData;
    }

    public void DropItems(FasterList<InventoryItem> items, Rigidbody body, TargetType targetType, int machineId)
    {
        if (_effectData == null || _effectData.debrisPrefabPlayer == null || body == null)
        {
            return;
        }
        for (int i = 0; i < items.Count; i++)
        {
            Vector3 position = AimMath.GetNodeWorldPosition(items[i].cubeGridPosition, body, targetType);
            GameObject debris = (GameObject)Object.Instantiate(_effectData.debrisPrefabPlayer, position, body.rotation);
            debris.name = _effectData.debrisPrefabPlayer.name + machineId;
        }
    }

    public void acen(List<RayHitInfo> hits, int playerId, float time, TargetType targetType)
    {
        if (hits == null || hits.Count == 0)
        {
            return;
        }
        Dictionary<int, float> times;
        if (_lastHitTimes.TryGetValue(targetType, out times) == false)
        {
            times = new Dictionary<int, float>();
            _lastHitTimes[targetType] = times;
        }
        times[playerId] = time;
    }
}
