using System.Collections.Generic;

internal sealed class ColliderLookup
{
    private readonly Dictionary<TargetType, Dictionary<int, ColliderPool>> _layouts = new Dictionary<TargetType, Dictionary<int, ColliderPool>>();
    private readonly Dictionary<TargetType, Dictionary<int, SphereTriggerController>> _owners = new Dictionary<TargetType, Dictionary<int, SphereTriggerController>>();

    public void RegisterLayout(TargetType targetType, int id, ColliderPool layout)
    {
        Get(_layouts, targetType)[id] = layout;
    }

    public void RegisterOwner(TargetType targetType, int id, SphereTriggerController owner)
    {
        Get(_owners, targetType)[id] = owner;
    }

    public ColliderPool adfc(TargetType targetType, int id)
    {
        return Get(_layouts, targetType)[id];
    }

    public SphereTriggerController adff(TargetType targetType, int id)
    {
        return Get(_owners, targetType)[id];
    }

    public void RemoveColliders(TargetType targetType, int id)
    {
        Get(_layouts, targetType).Remove(id);
    }

    public void UnregisterColliders(TargetType targetType, int id)
    {
        RemoveColliders(targetType, id);
    }

    public void RemoveOwner(TargetType targetType, int id)
    {
        Get(_owners, targetType).Remove(id);
    }

    public void UnregisterHitboxes(TargetType targetType, int id)
    {
        RemoveOwner(targetType, id);
    }

    private static Dictionary<int, T> Get<T>(Dictionary<TargetType, Dictionary<int, T>> byType, TargetType targetType)
    {
        Dictionary<int, T> byId;
        if (byType.TryGetValue(targetType, out byId) == false)
        {
            byId = new Dictionary<int, T>();
            byType[targetType] = byId;
        }
        return byId;
    }
}
