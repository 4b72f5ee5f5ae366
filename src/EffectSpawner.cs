using System.Collections.Generic;
using UnityEngine;

internal sealed class EffectSpawner
{
    private readonly Dictionary<int, GameObject> _dropEffects = new Dictionary<int, GameObject>();

    public void SpawnDropEffect(Vector3 position, Quaternion rotation, int ownerId)
    {
        GameObject effect;
        if (_dropEffects.TryGetValue(ownerId, out effect) && effect != null)
        {
            Object.Destroy(effect);
        }
        effect = new GameObject("DropEffect");
        effect.transform.position = position;
        effect.transform.rotation = rotation;
        _dropEffects[ownerId] = effect;
    }
}
