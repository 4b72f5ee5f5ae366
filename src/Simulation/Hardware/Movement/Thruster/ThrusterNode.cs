using Svelto.ES;

namespace Simulation.Hardware.Movement.Thruster
{
    public sealed class ThrusterNode : NodeWithID
    {
        public IMovementTypeOwnerComponent ownerComponent;
        public ITransformComponent transformComponent;
        public IRigidBodyComponent rigidbodyComponent;
        public ICubeInputComponent cubeInputComponent;
        public IFacingDirectionComponent facingComponent;
        public IMovementPartDestroyedComponent destroyedComponent;
        public IMovementDiminishingReturnsValueComponent diminishingReturnsComponent;
        public IThrusterForceComponent forceMagnitudeComponent;
        public IThrusterVelocityComponent maxVelocityComponent;
        public IFunctionalsEnabledComponent functionalsEnabledComponent;
        public IInputReceivedComponent inputReceivedComponent;
        public ITurningThrusterInputComponent turningThrustInputComponent;
        public IMovementStoppingParamsComponent stoppingComponent;
        public IVerticalOrientationThrusterCountComponent verticalCountComponent;
        public IVerticalStrafingEnabledComponent verticalStrafingEnabledComponent;
        public IThrusterParticleEffectsComponent particleEffects;
        public IVisibilityComponent visibilityComponent;
    }
}
