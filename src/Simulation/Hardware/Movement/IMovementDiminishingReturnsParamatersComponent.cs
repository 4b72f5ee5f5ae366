/*
 * Exposes an array of DiminishingReturnsParameters through a getter only, though callers can still
 * edit its struct elements in place.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement
{
    public interface IMovementDiminishingReturnsParamatersComponent
    {
        DiminishingReturnsParameters[] parameters { get; }
    }
}
