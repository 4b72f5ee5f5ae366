// Stand-in for the engine's Physics: no simulation; rays, lines, sphere casts and overlaps test the enabled colliders by their world bounds.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity { get; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Cast(origin, direction, out hit, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return Cast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            Vector3 direction = end - start;
            return Cast(start, direction, out hitInfo, direction.magnitude, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return First(PhysicsWorld.Cast(origin, direction, radius, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal), out hitInfo);
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            return PhysicsWorld.Overlap(position, radius, layerMask, QueryTriggerInteraction.UseGlobal).Count > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return PhysicsWorld.Overlap(position, radius, layerMask, QueryTriggerInteraction.UseGlobal).ToArray();
        }

        private static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return First(PhysicsWorld.Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction), out hitInfo);
        }

        private static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
        {
            if (hits.Count == 0)
            {
                hitInfo = default(RaycastHit);
                return false;
            }
            hitInfo = hits[0];
            return true;
        }
    }
}
