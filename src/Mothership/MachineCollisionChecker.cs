using System.Collections.Generic;
using UnityEngine;

namespace Mothership
{
    internal sealed class MachineCollisionChecker
    {
        private readonly Queue<GameObject> _pending = new Queue<GameObject>();

        public void AddCubeForValidityQueueCheck(GameObject cube)
        {
            _pending.Enqueue(cube);
        }
    }
}
