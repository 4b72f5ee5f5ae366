using UnityEngine;

namespace Simulation
{
    internal sealed class WheelColliderCreator : MonoBehaviour, IWheelColliderComponent
    {
        public Transform[] wheels = new Transform[0];
        public float radius = 0.5f;
        public float suspensionDistance = 0.2f;

        private WheelColliderData[] _wheelData;

        public WheelColliderData[] wheelData
        {
            get
            {
                if (_wheelData == null)
                {
                    _wheelData = CreateWheelData();
                }
                return _wheelData;
            }
        }

        private WheelColliderData[] CreateWheelData()
        {
            WheelColliderData[] data = new WheelColliderData[wheels.Length];
            for (int i = 0; i < wheels.Length; i++)
            {
                WheelColliderData wheel = new WheelColliderData();
                wheel.wheelObj = wheels[i];
                wheel.cubeRoot = transform;
                wheel.radius = radius;
                wheel.suspensionDistance = suspensionDistance;
                data[i] = wheel;
            }
            return data;
        }
    }
}
