/*
 * Exposes one read-only owner id for a power module.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IPowerModuleOwnerComponent
    {
        int ownerId { get; }
    }
}
