// Stand-in for the engine's Rigidbody: velocity, spin, mass and the other body settings as state; added forces change the velocities over one fixed step.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        private float _mass = 1f;
        private Vector3 _inertiaTensor = Vector3.one;
        private Quaternion _inertiaTensorRotation = Quaternion.identity;

        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public float mass
        {
            get { return _mass; }
            set { _mass = value > 0f ? value : 1e-7f; }
        }

        public float drag { get; set; }

        public float angularDrag { get; set; } = 0.05f;

        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        public bool detectCollisions { get; set; } = true;

        public RigidbodyConstraints constraints { get; set; }

        public Vector3 centerOfMass { get; set; }

        public Vector3 inertiaTensor
        {
            get { return _inertiaTensor; }
            set { _inertiaTensor = value; }
        }

        public Quaternion inertiaTensorRotation
        {
            get { return _inertiaTensorRotation; }
            set { _inertiaTensorRotation = value; }
        }

        public Vector3 worldCenterOfMass
        {
            get { return transform.TransformPoint(centerOfMass); }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic)
            {
                return;
            }
            velocity += Change(force, mode, _mass);
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            AddForceAtPosition(force, position, ForceMode.Force);
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        public void AddTorque(Vector3 torque)
        {
            AddTorque(torque, ForceMode.Force);
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (isKinematic)
            {
                return;
            }
            if (mode == ForceMode.Acceleration || mode == ForceMode.VelocityChange)
            {
                angularVelocity += Change(torque, mode, 1f);
                return;
            }
            Quaternion principal = rotation * _inertiaTensorRotation;
            Vector3 local = Quaternion.Inverse(principal) * torque;
            Vector3 scaled = new Vector3(PerAxis(local.x, _inertiaTensor.x), PerAxis(local.y, _inertiaTensor.y), PerAxis(local.z, _inertiaTensor.z));
            angularVelocity += principal * Change(scaled, mode, 1f);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            AddTorque(transform.TransformDirection(torque), mode);
        }

        private static Vector3 Change(Vector3 amount, ForceMode mode, float divisor)
        {
            switch (mode)
            {
                case ForceMode.Force:
                    return amount * (Time.fixedDeltaTime / divisor);
                case ForceMode.Acceleration:
                    return amount * Time.fixedDeltaTime;
                case ForceMode.Impulse:
                    return amount / divisor;
                default:
                    return amount;
            }
        }

        private static float PerAxis(float value, float inertia)
        {
            return inertia == 0f ? 0f : value / inertia;
        }
    }
}
