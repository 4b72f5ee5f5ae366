using Svelto.ES;

namespace Simulation.Hardware.Movement.Rotors
{
    public sealed class MachineRotorGraphicsNode : NodeWithID
    {
        public IMachineOwnerComponent ownerComponent;
        public IRigidBodyComponent rigidbodyComponent;
        public IRotorInputComponent inputComponent;
        public IRotorPowerValueComponent powerValueComponent;
    }
}
