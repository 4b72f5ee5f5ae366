// Stand-in for the engine's Collider: a shape on a GameObject that physics queries find by its world bounds.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public PhysicMaterial material { get; set; }

        public Rigidbody attachedRigidbody
        {
            get { return gameObject.GetComponentInParent<Rigidbody>(); }
        }

        public Bounds bounds
        {
            get { return WorldBounds(); }
        }

        internal override void OnRegister()
        {
            PhysicsWorld.Add(this);
        }

        internal override void OnUnregister()
        {
            PhysicsWorld.Remove(this);
        }

        internal virtual Bounds LocalBounds()
        {
            return new Bounds(Vector3.zero, Vector3.one);
        }

        private Bounds WorldBounds()
        {
            Bounds local = LocalBounds();
            Transform owner = transform;
            Vector3 center = local.center;
            Vector3 extents = local.extents;
            Vector3 first = owner.TransformPoint(center - extents);
            float minX = first.x, minY = first.y, minZ = first.z;
            float maxX = first.x, maxY = first.y, maxZ = first.z;
            for (int corner = 1; corner < 8; corner++)
            {
                Vector3 offset = new Vector3((corner & 1) == 0 ? -extents.x : extents.x, (corner & 2) == 0 ? -extents.y : extents.y, (corner & 4) == 0 ? -extents.z : extents.z);
                Vector3 point = owner.TransformPoint(center + offset);
                minX = Mathf.Min(minX, point.x);
                minY = Mathf.Min(minY, point.y);
                minZ = Mathf.Min(minZ, point.z);
                maxX = Mathf.Max(maxX, point.x);
                maxY = Mathf.Max(maxY, point.y);
                maxZ = Mathf.Max(maxZ, point.z);
            }
            Vector3 min = new Vector3(minX, minY, minZ);
            Vector3 max = new Vector3(maxX, maxY, maxZ);
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }
}
