using System.Collections.Generic;
using UnityEngine;

internal static class ProjectileHitResolver
{
    public struct HitQuery
    {
        public Vector3 origin;
        public float radius;
    }

    public struct HitContext
    {
        public GameObjectMap registry;
        public TargetRigidbodyRegistry rigidbodies;
        public MachineRegistry machines;
    }

    public struct HitEntry
    {
        public InventoryItem hitTarget;
        public float sqrDistance;
    }

    public struct HitResultSet
    {
        public Dictionary<int, HitEntry> nearestHits;
    }

    private static readonly Dictionary<int, HitEntry> _nearestHits = new Dictionary<int, HitEntry>();

    public static HitResultSet Resolve(ref HitQuery query, ref HitContext context)
    {
        _nearestHits.Clear();
        float radiusSqr = query.radius * query.radius;
        Collider[] colliders = Physics.OverlapSphere(query.origin, query.radius, LayerMasks.LayerMask02);
        for (int i = 0; i < colliders.Length; i++)
        {
            GameObject root = GameObjectResolver.GetRootGameObject(colliders[i].transform);
            if (!context.registry.ContainsObject(TargetType.Player, root))
            {
                continue;
            }
            int targetId = context.registry.GetId(TargetType.Player, root);
            if (_nearestHits.ContainsKey(targetId) || !context.machines.Contains(TargetType.Player, targetId))
            {
                continue;
            }
            Rigidbody rigidbody = context.rigidbodies.GetRigidbody(TargetType.Player, targetId);
            BadgeEventSource machine = context.machines.Get(TargetType.Player, targetId);
            if (rigidbody == null || machine == null)
            {
                continue;
            }
            HitEntry nearest = new HitEntry { hitTarget = null, sqrDistance = radiusSqr };
            foreach (InventoryItem item in machine.GetActivePlayers())
            {
                Vector3 itemPosition = rigidbody.position + rigidbody.rotation * AimMath.GetCellCenter(item.cubeGridPos, TargetType.Player);
                float sqrDistance = (itemPosition - query.origin).sqrMagnitude;
                if (sqrDistance <= nearest.sqrDistance)
                {
                    nearest.hitTarget = item;
                    nearest.sqrDistance = sqrDistance;
                }
            }
            if (nearest.hitTarget != null)
            {
                _nearestHits.Add(targetId, nearest);
            }
        }
        return new HitResultSet { nearestHits = _nearestHits };
    }
}
