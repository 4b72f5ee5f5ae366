/*
 * Stores whether this machine is owned by me.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
    public class MachineOwnerMonoBehaviour : MonoBehaviour, IMachineOwnerComponent
    {
        bool _ownedByMe;

        bool IMachineOwnerComponent.ownedByMe
        {
            get
            {
                return _ownedByMe;
            }
            set
            {
                _ownedByMe = value;
            }
        }

        /// <summary>
        /// Writes the same field as the interface setter, for callers holding the concrete type.
        /// </summary>
        public void SetOwnedByMe(bool toggle)
        {
            _ownedByMe = toggle;
        }
    }
}
