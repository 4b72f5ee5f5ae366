// Stand-in for the engine's WheelCollider: a wheel given by its centre and radius, found by physics queries like other colliders; no suspension is simulated.
namespace UnityEngine
{
    public class WheelCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        internal override Bounds LocalBounds()
        {
            return new Bounds(center, Vector3.one * (radius * 2f));
        }
    }
}
