/*
 * Stores the grounded flag behind its component interface and defines a node pairing that flag
 * with the machine's owner component.
 */
using UnityEngine;
using Svelto.ES;

namespace Simulation
{
    public class MachineGroundedMonoBehaviour : MonoBehaviour, IMachineGroundedComponent
    {
        bool _grounded;

        /// <summary>
        /// Reachable only through the interface.
        /// </summary>
        bool IMachineGroundedComponent.grounded
        {
            get { return _grounded; }
            set { _grounded = value; }
        }
    }

    public sealed class MachineGroundedNode : NodeWithID
    {
        public IMachineGroundedComponent machineGroundedComponent;
        public IMachineOwnerComponent ownerComponent;
    }
}
