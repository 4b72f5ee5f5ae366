/*
 * A Unity component that supplies one thruster's audio components. It holds six levels of play,
 * loop and stop sound names, per-level playback state, and ramp and fade times set in the
 * inspector. Initialise creates the GameObject that audio plays from. Start fills in the names,
 * and OnDisable sends the machine id through a dispatcher.
 */
using UnityEngine;

namespace Simulation.Hardware.Movement.Thruster
{
    internal class ThrusterAudioComponentImplementor :
        MonoBehaviour, IAudioGameObjectComponent, IAudioUpdateTimeComponent, IObjectDisabledComponent, IRampAndFadeTimeComponent,
        IThrusterAudioNamesComponent, IThrusterAudioStateComponent

    {
        /// <summary>
        /// Sizes every per-level array; index i in each array belongs to the same level.
        /// </summary>
        private const int TOTAL_LEVELS = 6;

        /// <summary>
        /// Public so that Unity serialises them; the interface exposes them read-only.
        /// </summary>
        public float totalRampUpTime;
        public float totalFadeTime;

        /// <summary>
        /// Only the update time is writable here. The arrays are returned by reference, so callers
        /// change their elements in place.
        /// </summary>
        float IAudioUpdateTimeComponent.timeToUpdate { get { return _timeToUpdate; } set { _timeToUpdate = value; } }
        string[] IThrusterAudioNamesComponent.playSound { get { return _playSound; } }
        string[] IThrusterAudioNamesComponent.loopSound { get { return _loopSound; } }
        string[] IThrusterAudioNamesComponent.stopSound { get { return _stopSound; } }
        GameObject IAudioGameObjectComponent.audioGO { get { return _audioGO; } }
        bool[] IThrusterAudioStateComponent.lastJetState { get { return _lastJetState; } }
        bool[] IThrusterAudioStateComponent.isJetLevelPlaying { get { return _isJetLevelPlaying; } }
        float[] IThrusterAudioStateComponent.playStopTimePerLevel { get { return _playStopTimePerLevel;} }
        float[] IThrusterAudioStateComponent.lastRamp { get { return _lastRamp; } }
        float IRampAndFadeTimeComponent.totalRampUpTime { get { return totalRampUpTime; } }
        float IRampAndFadeTimeComponent.totalFadeTime { get { return totalFadeTime; } }
        Dispatcher<IObjectDisabledComponent, int> IObjectDisabledComponent.objectDisabled { get { return _objectDisabled; } }

        /// <summary>
        /// Set at the end of Start, so a disable before Start sends no event.
        /// </summary>
        private bool _initialised;
        /// <summary>
        /// Sent as the payload of the disabled event; stays 0 unless Initialise runs.
        /// </summary>
        private int _machineId;
        private float _timeToUpdate = 0; // zero so gets a chance to refresh before it is played
        private GameObject _audioGO;
        private Dispatcher<IObjectDisabledComponent, int> _objectDisabled;
        private string[] _playSound = new string[TOTAL_LEVELS];
        private string[] _loopSound = new string[TOTAL_LEVELS];
        private string[] _stopSound = new string[TOTAL_LEVELS];
        private bool[] _lastJetState = new bool[TOTAL_LEVELS];
        private bool[] _isJetLevelPlaying = new bool[TOTAL_LEVELS];
        private float[] _playStopTimePerLevel = new float[TOTAL_LEVELS];
        private float[] _lastRamp = new float[TOTAL_LEVELS];

        /// <summary>
        /// Unity runs Awake before Start and OnDisable, so the dispatcher exists when OnDisable
        /// fires.
        /// </summary>
        private void Awake()
        {
            _objectDisabled = new Dispatcher<IObjectDisabledComponent, int>(this);
        }

        private void Start()
        {
            SetAudioNames();
            _initialised = true;
        }

        private void OnDisable()
        {
            if (_initialised)
            {
                _objectDisabled.Dispatch(ref _machineId);
            }
        }

        /// <summary>
        /// parentGo must have a Rigidbody, because the new child is placed at its centre of mass in
        /// the parent's local space.
        /// </summary>
        public void Initialise(int machineId, GameObject parentGo)
        {
            _machineId = machineId;
            _audioGO = new GameObject("Thruster Audio");
            Transform audioGoTransform = _audioGO.transform;
            audioGoTransform.parent = parentGo.transform;
            audioGoTransform.localPosition = parentGo.GetComponent<Rigidbody>().centerOfMass;
        }
        
        /// <summary>
        /// Until Start runs, every name entry is null; indices 0 to 5 are all filled here.
        /// </summary>
        private void SetAudioNames()
        {
            _playSound[0] = "Play_Cobalt_Jet_Idle";
            _loopSound[0] = "Cobalt_Jet_Idle";
            _stopSound[0] = "Stop_Cobalt_Jet_Idle";

            _playSound[1] = "Play_Cobalt_Jet_Level1";
            _loopSound[1] = "Cobalt_Jet_Level1";
            _stopSound[1] = "Stop_Cobalt_Jet_Level1";

            _playSound[2] = "Play_Cobalt_Jet_Level2";
            _loopSound[2] = "Cobalt_Jet_Level2";
            _stopSound[2] = "Stop_Cobalt_Jet_Level2";

            _playSound[3] = "Play_Cobalt_Jet_Level3";
            _loopSound[3] = "Cobalt_Jet_Level3";
            _stopSound[3] = "Stop_Cobalt_Jet_Level3";

            _playSound[4] = "Play_Cobalt_Jet_Level4";
            _loopSound[4] = "Cobalt_Jet_Level4";
            _stopSound[4] = "Stop_Cobalt_Jet_Level4";

            _playSound[5] = "Play_Cobalt_Jet_Level5";
            _loopSound[5] = "Cobalt_Jet_Level5";
            _stopSound[5] = "Stop_Cobalt_Jet_Level5";
        }
    }
}
