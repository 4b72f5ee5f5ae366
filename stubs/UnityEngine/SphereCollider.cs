// Stand-in for the engine's SphereCollider: a sphere given by its centre and radius in the object's space.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        internal override Bounds LocalBounds()
        {
            return new Bounds(center, Vector3.one * (radius * 2f));
        }
    }
}
