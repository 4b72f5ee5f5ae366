/*
 * Holds one settable flag, ownedByMe, for machine ownership.
 */
using Svelto.ES.Legacy;
using UnityEngine; 

namespace Simulation
{
    public interface IMachineOwnerComponent
    {
        bool ownedByMe { get; set; }
    }
}
