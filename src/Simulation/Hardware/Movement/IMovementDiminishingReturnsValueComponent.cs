/*
 * Pairs a float array of diminishing-returns values with a Dispatcher that carries this component
 * and a DiminishingReturnsValueInfo payload.
 */
using Svelto.ES.Legacy;
using Simulation;

namespace Simulation.Hardware.Movement
{
    public interface IMovementDiminishingReturnsValueComponent
    {   
        float[] diminishingReturnsValue { get; }

        Dispatcher<IMovementDiminishingReturnsValueComponent, DiminishingReturnsValueInfo> updateDiminishingReturnsValue { get; }
    }
}
