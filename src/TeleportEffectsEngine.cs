using System.Collections.Generic;
using Svelto.ES;
using UnityEngine;

internal sealed class TeleportEffectsEngine : SingleNodeEngine<WeaponOwnerNode2>
{
    private readonly Dictionary<int, TeleportEffect[]> _effectsByNode = new Dictionary<int, TeleportEffect[]>();

    public int Count
    {
        get { return _effectsByNode.Count; }
    }

    protected override void Add(WeaponOwnerNode2 node)
    {
        if (node.ownership == null || node.ownership.GetCategory() != ItemCategory.TeleportModule)
        {
            return;
        }
        TeleportEffect[] effects = new TeleportEffect[]
        {
            EffectOf(node.ownership.GetAllyEffect()),
            EffectOf(node.ownership.GetEnemyEffect())
        };
        for (int i = 0; i < effects.Length; i++)
        {
            Hide(effects[i]);
        }
        _effectsByNode[node.ID] = effects;
    }

    protected override void Remove(WeaponOwnerNode2 node)
    {
        TeleportEffect[] effects;
        if (!_effectsByNode.TryGetValue(node.ID, out effects))
        {
            return;
        }
        for (int i = 0; i < effects.Length; i++)
        {
            Hide(effects[i]);
        }
        _effectsByNode.Remove(node.ID);
    }

    private static TeleportEffect EffectOf(GameObject effectObject)
    {
        return effectObject != null ? effectObject.GetComponent<TeleportEffect>() : null;
    }

    private static void Hide(TeleportEffect effect)
    {
        if (effect == null)
        {
            return;
        }
        SetInactive(effect.startEffect);
        SetInactive(effect.trailEffect);
        SetInactive(effect.endEffect);
    }

    private static void SetInactive(GameObject effectObject)
    {
        if (effectObject != null)
        {
            effectObject.SetActive(false);
        }
    }
}
