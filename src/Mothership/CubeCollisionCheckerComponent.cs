using UnityEngine;

namespace Mothership
{
    internal sealed class CubeCollisionCheckerComponent : MonoBehaviour
    {
        public const int QueueCheckCollisionLayer = 30;

        internal MachineCollisionChecker machineCollisionChecker;

        private int _verifiedLayer;

        private void Awake()
        {
            _verifiedLayer = gameObject.layer;
        }

        public void MoveToQueueCheckCollisionLayer()
        {
            if (gameObject.layer != QueueCheckCollisionLayer)
            {
                _verifiedLayer = gameObject.layer;
            }
            gameObject.layer = QueueCheckCollisionLayer;
        }

        public void MoveToVerifiedCollisionLayer()
        {
            gameObject.layer = _verifiedLayer;
        }
    }
}
