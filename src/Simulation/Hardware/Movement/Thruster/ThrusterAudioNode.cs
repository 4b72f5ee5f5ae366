/*
 * Groups the per-part components that thruster audio reads: owner, destroyed state, received input
 * and part level.
 */
using Svelto.ES;

namespace Simulation.Hardware.Movement.Thruster
{
    public sealed class ThrusterAudioNode : NodeWithID
    {
        public IMovementTypeOwnerComponent ownerComponent;
        public IMovementPartDestroyedComponent destroyedComponent;
        public IInputReceivedComponent inputReceivedComponent;
        public IPartLevelComponent levelComponent;
    }
}
