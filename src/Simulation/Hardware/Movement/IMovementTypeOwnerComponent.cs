/*
 * Exposes a read-only machine id and two ownership flags, ownedByMe and ownedByAi.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement
{
    public interface IMovementTypeOwnerComponent
    {
        int machineId { get; }
        bool ownedByMe { get; }
        bool ownedByAi { get; }
    }
}
