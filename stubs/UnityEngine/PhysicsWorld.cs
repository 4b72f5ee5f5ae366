// Stand-in for the engine's physics scene: the colliders that exist, tested by their world bounds for rays, spheres and overlaps.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        private static readonly List<Collider> _colliders = new List<Collider>();

        internal static void Add(Collider collider)
        {
            _colliders.Add(collider);
        }

        internal static void Remove(Collider collider)
        {
            _colliders.Remove(collider);
        }

        internal static void Clear()
        {
            _colliders.Clear();
        }

        internal static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction triggers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            float length = direction.magnitude;
            if (length <= 0f)
            {
                return hits;
            }
            Vector3 unit = direction / length;
            foreach (Collider collider in _colliders)
            {
                if (!Takes(collider, layerMask, triggers))
                {
                    continue;
                }
                Bounds bounds = collider.bounds;
                Vector3 grow = Vector3.one * radius;
                float distance;
                Vector3 normal;
                if (IntersectBox(bounds.center - bounds.extents - grow, bounds.center + bounds.extents + grow, origin, unit, out distance, out normal) && distance <= maxDistance)
                {
                    Vector3 point = origin + unit * distance;
                    hits.Add(new RaycastHit(point - normal * radius, normal, distance, collider));
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        internal static List<Collider> Overlap(Vector3 position, float radius, int layerMask, QueryTriggerInteraction triggers)
        {
            List<Collider> found = new List<Collider>();
            float radiusSquared = radius * radius;
            foreach (Collider collider in _colliders)
            {
                if (Takes(collider, layerMask, triggers) && SqrDistance(collider.bounds, position) <= radiusSquared)
                {
                    found.Add(collider);
                }
            }
            return found;
        }

        private static bool Takes(Collider collider, int layerMask, QueryTriggerInteraction triggers)
        {
            if (collider.IsDestroyed || !collider.enabled)
            {
                return false;
            }
            GameObject owner = collider.gameObject;
            if (!owner.activeInHierarchy || (layerMask & (1 << owner.layer)) == 0)
            {
                return false;
            }
            return !collider.isTrigger || triggers != QueryTriggerInteraction.Ignore;
        }

        private static float SqrDistance(Bounds bounds, Vector3 point)
        {
            Vector3 offset = point - bounds.center;
            Vector3 extents = bounds.extents;
            float dx = Outside(offset.x, extents.x);
            float dy = Outside(offset.y, extents.y);
            float dz = Outside(offset.z, extents.z);
            return dx * dx + dy * dy + dz * dz;
        }

        private static float Outside(float offset, float extent)
        {
            float distance = Math.Abs(offset) - extent;
            return distance > 0f ? distance : 0f;
        }

        private static bool IntersectBox(Vector3 min, Vector3 max, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            int enterAxis = -1;
            float enterSign = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float start = Component(origin, axis);
                float step = Component(direction, axis);
                float low = Component(min, axis);
                float high = Component(max, axis);
                if (step == 0f)
                {
                    if (start < low || start > high)
                    {
                        distance = 0f;
                        normal = Vector3.zero;
                        return false;
                    }
                    continue;
                }
                float near = (low - start) / step;
                float far = (high - start) / step;
                float sign = -1f;
                if (near > far)
                {
                    float swap = near;
                    near = far;
                    far = swap;
                    sign = 1f;
                }
                if (near > enter)
                {
                    enter = near;
                    enterAxis = axis;
                    enterSign = sign;
                }
                if (far < exit)
                {
                    exit = far;
                }
            }
            distance = enter;
            normal = Vector3.zero;
            if (enterAxis < 0 || enter > exit || enter < 0f)
            {
                return false;
            }
            normal = enterAxis == 0 ? new Vector3(enterSign, 0f, 0f) : enterAxis == 1 ? new Vector3(0f, enterSign, 0f) : new Vector3(0f, 0f, enterSign);
            return true;
        }

        private static float Component(Vector3 vector, int axis)
        {
            return axis == 0 ? vector.x : axis == 1 ? vector.y : vector.z;
        }
    }
}
