using Svelto.DataStructures;
using UnityEngine;

internal sealed class CommandContext
{
    private DeadCubeEffectData _effectData;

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
}
