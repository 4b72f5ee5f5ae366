/*
 * Groups the per-thruster audio components: update timer, sound names, audio GameObject, per-level
 * play state, ramp and fade times, and a disabled dispatcher.
 */
using Svelto.ES;

namespace Simulation.Hardware.Movement.Thruster
{
    public sealed class MachineThrusterAudioNode : NodeWithID
    {
        public IAudioUpdateTimeComponent timeToUpdateComponent;
        public IThrusterAudioNamesComponent audioNamesComponent;
        public IAudioGameObjectComponent audioGoComponent;
        public IThrusterAudioStateComponent audioStateComponent;
        public IRampAndFadeTimeComponent rampAndFadeTimeComponent;
        public IObjectDisabledComponent objectDisabledComponent;
    }
}
