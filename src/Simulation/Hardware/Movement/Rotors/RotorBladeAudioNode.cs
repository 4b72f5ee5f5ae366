using Svelto.ES;

namespace Simulation.Hardware.Movement.Rotors
{
    public sealed class RotorBladeAudioNode : NodeWithID
    {
        public IMovementTypeOwnerComponent ownerComponent;
        public IMovementPartDestroyedComponent partDestroyedComponent;
        public IRotorAudioLevelComponent rotorAudioLevelComponent;
        public IVisibilityComponent visibilityComponent;
    }
}
