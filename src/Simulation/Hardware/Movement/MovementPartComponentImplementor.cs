using UnityEngine;

namespace Simulation.Hardware.Movement
{
    internal sealed class MovementPartComponentImplementor : MonoBehaviour, ITransformComponent, IRigidBodyComponent, IMovementPartDestroyedComponent,
        IVisibilityComponent, IVisibilityTracker, IFunctionalsEnabledComponent
    {
        private Rigidbody _rb;
        private bool _destroyed;
        private bool _hidden;
        private Dispatcher<IMovementPartDestroyedComponent, int> _movementPartDestroyed;

        public Transform T { get { return transform; } }

        public Rigidbody rb
        {
            get
            {
                if (_rb == null)
                {
                    _rb = gameObject.GetComponentInParent<Rigidbody>();
                }
                return _rb;
            }
        }

        public bool destroyed { get { return _destroyed; } }

        public Dispatcher<IMovementPartDestroyedComponent, int> movementPartDestroyed { get { return _movementPartDestroyed; } }

        public bool isHidden { get { return _hidden; } set { _hidden = value; } }

        public bool isEnabled { get { return isActiveAndEnabled; } }

        internal static CubeFace FaceOf(Transform part, Vector3 direction)
        {
            Rigidbody machine = part.gameObject.GetComponentInParent<Rigidbody>();
            Vector3 local = machine != null ? Quaternion.Inverse(machine.transform.rotation) * direction : direction;
            Vector3[] sides = { Vector3.up, Vector3.down, Vector3.forward, Vector3.back, Vector3.right, Vector3.left };
            CubeFace[] faces = { CubeFace.Up, CubeFace.Down, CubeFace.Front, CubeFace.Back, CubeFace.Right, CubeFace.Left };
            int best = 0;
            for (int i = 1; i < sides.Length; i++)
            {
                if (Vector3.Dot(local, sides[i]) > Vector3.Dot(local, sides[best]))
                {
                    best = i;
                }
            }
            return faces[best];
        }

        private void Awake()
        {
            _movementPartDestroyed = new Dispatcher<IMovementPartDestroyedComponent, int>(this);
        }

        private void OnEnable()
        {
            if (_destroyed)
            {
                _destroyed = false;
                int id = gameObject.GetInstanceID();
                _movementPartDestroyed.Dispatch(ref id);
            }
        }

        private void OnDisable()
        {
            if (gameObject.activeSelf == false)
            {
                _destroyed = true;
                int id = gameObject.GetInstanceID();
                _movementPartDestroyed.Dispatch(ref id);
            }
        }
    }
}
