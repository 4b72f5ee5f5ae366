// Stand-in for the engine's RaycastHit: where a physics query met a collider, with the normal, distance and the collider's transform and body.
namespace UnityEngine
{
    public struct RaycastHit
    {
        private readonly Vector3 _point;
        private readonly Vector3 _normal;
        private readonly float _distance;
        private readonly Collider _collider;

        internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
        {
            _point = point;
            _normal = normal;
            _distance = distance;
            _collider = collider;
        }

        public Vector3 point
        {
            get { return _point; }
        }

        public Vector3 normal
        {
            get { return _normal; }
        }

        public float distance
        {
            get { return _distance; }
        }

        public Collider collider
        {
            get { return _collider; }
        }

        public Transform transform
        {
            get { return _collider == null ? null : _collider.transform; }
        }

        public Rigidbody rigidbody
        {
            get { return _collider == null ? null : _collider.attachedRigidbody; }
        }
    }
}
