using UnityEngine;

namespace Simulation
{
    internal class BaseModuleMonoBehaviour : OwnedItemMonoBehaviour
    {
        private Rigidbody _machineRigidbody;

        public Rigidbody machineRigidbody { get { return _machineRigidbody; } }

        internal void SetMachineRigidBody(Rigidbody machineRigidbody)
        {
            _machineRigidbody = machineRigidbody;
        }

        internal void SetModuleDescriptor(ItemDescriptor itemDescriptor)
        {
            SetItemDescriptor(itemDescriptor);
        }
    }
}
