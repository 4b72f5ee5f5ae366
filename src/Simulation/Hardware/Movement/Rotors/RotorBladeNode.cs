using Svelto.ES;

namespace Simulation.Hardware.Movement.Rotors
{
    public sealed class RotorBladeNode : NodeWithID
    {
        public IMovementTypeOwnerComponent ownerComponent;
        public ITransformComponent transformComponent;
        public IRotorDataComponent rotorDataComponent;
        public IMovementPartDestroyedComponent partDestroyedComponent;
        public IRotorMaxVelocityComponent maxVelocityComponent;
        public IRotorForceMagnitudeComponent forceMagnitudeComponent;
        public IMovementDiminishingReturnsValueComponent diminishingReturnsValueComponent;
        public ICeilingHeightModifierComponent ceilingHeightModifierComponent;
        public IMaxCarryMassComponent maxCarryMassComponent;
        public IHeightChangeComponent heightChangeComponent;
        public IStrafeComponent strafeComponent;
        public ITurningComponent turningComponent;
        public ILevelingComponent levelingComponent;
        public IDriftComponent driftComponent;
        public IRotorTiltComponent tiltComponent;
        public IRotorDragComponent dragComponent;
        public IForcePointScaleComponent forcePointScaleComponent;
    }
}
