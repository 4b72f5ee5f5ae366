using UnityEngine;

namespace Simulation
{
    internal abstract class CubeLegBase : MonoBehaviour
    {
        public float validLegRadius = 1f;
        public float maxLegLength = 2f;
        public bool isHidden;
        public LegMovementSettings movement = new LegMovementSettings();

        public Transform T { get; protected set; }
        public Vector3 position { get; private set; }
        public Vector3 forward { get; private set; }
        public Vector3 back { get; private set; }
        public Vector3 right { get; private set; }
        public Vector3 left { get; private set; }
        public Vector3 up { get; private set; }
        public Vector3 down { get; private set; }
        public Vector3 forcePoint { get; protected set; }

        public virtual void UpdateCachedValues()
        {
            position = T.position;
            forward = T.forward;
            back = -forward;
            right = T.right;
            left = -right;
            up = T.up;
            down = -up;
            forcePoint = position;
        }
    }
}
