using System;
using UnityEngine;

namespace Simulation
{
    public sealed class AlignmentRectifierCollisionDetection : MonoBehaviour
    {
        public event Action OnCollisionDetected = delegate { };

        private void OnCollisionEnter(Collision collision)
        {
            if (enabled)
            {
                OnCollisionDetected();
            }
        }
    }
}
