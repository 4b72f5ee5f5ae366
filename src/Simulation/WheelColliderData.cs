using UnityEngine;

namespace Simulation
{
    public sealed class WheelColliderData
    {
        public Transform wheelObj;
        public Transform cubeRoot;
        public float radius;
        public float suspensionDistance;
    }
}
