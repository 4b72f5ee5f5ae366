/*
 * Holds one settable flag, grounded, for a machine.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IMachineGroundedComponent
    {
        bool grounded { get; set; }
    }
}
