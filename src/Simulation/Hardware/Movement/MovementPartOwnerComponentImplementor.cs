using UnityEngine;

namespace Simulation.Hardware.Movement
{
    internal sealed class MovementPartOwnerComponentImplementor : MonoBehaviour, IMovementTypeOwnerComponent
    {
        private int _machineId;
        private bool _ownedByMe;
        private bool _ownedByAi;

        public int machineId { get { return _machineId; } }

        public bool ownedByMe { get { return _ownedByMe; } }

        public bool ownedByAi { get { return _ownedByAi; } }

        internal void SetOwner(int machineId, bool ownedByMe, bool ownedByAi)
        {
            _machineId = machineId;
            _ownedByMe = ownedByMe;
            _ownedByAi = ownedByAi;
        }
    }
}
