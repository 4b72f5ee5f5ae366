using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    internal sealed class MachineRotorAudioComponentImplementor : MonoBehaviour, IAudioGameObjectComponent, IPlayingAudioComponent, IMachineRotorAudioLevelComponent
    {
        private Transform _audioPoint;
        private string _playingAudio = string.Empty;

        public GameObject audioGameObject { get { return _audioPoint.gameObject; } }

        public Transform audioPointTransform { get { return _audioPoint; } }

        public string playingAudio { get { return _playingAudio; } set { _playingAudio = value; } }

        public int audioLevel { get; set; }

        private void Awake()
        {
            _audioPoint = new GameObject("RotorAudio").transform;
            _audioPoint.parent = transform;
            _audioPoint.localPosition = Vector3.zero;
        }
    }
}
