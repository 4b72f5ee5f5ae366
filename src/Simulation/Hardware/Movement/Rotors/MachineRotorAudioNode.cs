using Svelto.ES;

namespace Simulation.Hardware.Movement.Rotors
{
    public sealed class MachineRotorAudioNode : NodeWithID
    {
        public IAudioGameObjectComponent audioGameObjectComponent;
        public IRigidBodyComponent rigidbodyComponent;
        public IAudioLiftingLoweringComponent audioLiftingLoweringComponent;
        public IPlayingAudioComponent playingAudioComponent;
        public IRotorPowerValueComponent powerValueComponent;
        public IMachineRotorAudioLevelComponent machineAudioLevelComponent;
    }
}
