using UnityEngine;

namespace Simulation.Hardware.Weapons.RocketLauncher
{
    internal sealed class LockOnTargetingParametersImplementor : MonoBehaviour, ILockOnTargetingParametersComponent
    {
        [SerializeField] private float coneDot;
        [SerializeField] private bool looseLock;
        [SerializeField] private bool notifyTarget;

        public float lockTime { get; set; }

        public float fullLockReleaseTime { get; set; }

        public float changeLockTime { get; set; }

        public float lockOnConeDot { get { return coneDot; } }

        public bool isLooseLock { get { return looseLock; } }

        public bool notifyTargetOfLock { get { return notifyTarget; } }
    }
}
