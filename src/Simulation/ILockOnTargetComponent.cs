/*
 * Exposes the locked target's player id, machine id and Byte3 cube position, all read-only, plus a
 * settable lock-acquired flag.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface ILockOnTargetComponent
    {
        int targetPlayerId { get; }
        int targetMachineId { get; }
        bool hasAcquiredLock { get; set; }
        Byte3 lockedCubePosition { get; }
    }
}
