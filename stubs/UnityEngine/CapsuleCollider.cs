// Stand-in for the engine's CapsuleCollider: a capsule given by centre, radius, height and axis in the object's space.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        public int direction { get; set; } = 1;

        internal override Bounds LocalBounds()
        {
            float diameter = radius * 2f;
            float length = Mathf.Max(height, diameter);
            Vector3 size = direction == 0 ? new Vector3(length, diameter, diameter) : direction == 1 ? new Vector3(diameter, length, diameter) : new Vector3(diameter, diameter, length);
            return new Bounds(center, size);
        }
    }
}
