using Svelto.ES;

namespace Simulation.Hardware.Movement.Thruster
{
    public sealed class ThrusterManagerNode : NodeWithID
    {
        public IMovementTypeOwnerComponent ownerComponent;
        public IMovementPartDestroyedComponent destroyedComponent;
        public IFacingDirectionComponent facingComponent;
        public IMovementDiminishingReturnsValueComponent diminishingReturnsComponent;
        public IVerticalOrientationThrusterCountComponent verticalCountComponent;
    }
}
