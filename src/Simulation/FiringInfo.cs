using UnityEngine;

namespace Simulation
{
    public struct FiringInfo
    {
        public int weaponId;
        public Vector3 direction;
        public Vector3 targetPoint;

        public FiringInfo(int weaponId, Vector3 direction, Vector3 targetPoint)
        {
            this.weaponId = weaponId;
            this.direction = direction;
            this.targetPoint = targetPoint;
        }
    }
}
