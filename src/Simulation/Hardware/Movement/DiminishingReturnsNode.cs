using Svelto.ES;

namespace Simulation.Hardware.Movement
{
    public sealed class DiminishingReturnsNode : NodeWithID
    {
        public IMovementDiminishingReturnsValueComponent diminishingReturnsValueComponent;
        public IMovementDiminishingReturnsParamatersComponent diminishingReturnsParametersComponent;
    }
}
