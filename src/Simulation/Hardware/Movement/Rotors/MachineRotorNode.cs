using Svelto.ES;

namespace Simulation.Hardware.Movement.Rotors
{
    public sealed class MachineRotorNode : NodeWithID
    {
        public IMachineOwnerComponent ownerComponent;
        public IRigidBodyComponent rigidbodyComponent;
        public ICacheUpdateComponent cacheUpdateComponent;
        public IFunctionalsEnabledComponent functionalsEnabledComponent;
        public IForceOffsetComponent forceOffsetComponent;
        public IRotorInputComponent inputComponent;
        public IInputWrapperComponent inputWrapperComponent;
        public IRotorPowerValueComponent powerValueComponent;
        public IAudioLiftingLoweringComponent audioLiftingLoweringComponent;
        public ITimerComponent timerComponent;
        public IRotorsGroundedComponent groundedComponent;
        public IMachineTiltComponent machineTiltComponent;
        public IMachineDriftComponent machineDriftComponent;
        public IAverageMovementValuesComponent averageMovementValuesComponent;
        public IRobotHeightComponent robotHeightComponent;
        public IMassComponent massComponent;
        public ILocalCOMComponent localCOMComponent;
        public IMovementStoppingParamsComponent stoppingParamsComponent;
    }
}
