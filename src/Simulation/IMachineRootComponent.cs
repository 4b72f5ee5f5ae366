/*
 * Exposes the read-only root GameObject of a machine.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IMachineRootComponent
    {
        GameObject machineRoot { get; }
    }
}
