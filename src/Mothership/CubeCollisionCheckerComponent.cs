using UnityEngine;

namespace Mothership
{
    internal sealed class CubeCollisionCheckerComponent : MonoBehaviour
    {
        public const int QueueCheckCollisionLayer = 30;

        internal MachineCollisionChecker machineCollisionChecker;

        public void MoveToQueueCheckCollisionLayer()
        {
            gameObject.layer = QueueCheckCollisionLayer;
        }
    }
}
