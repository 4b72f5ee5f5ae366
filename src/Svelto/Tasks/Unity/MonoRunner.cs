using System.Collections;
using UnityEngine;

namespace Svelto.Tasks.Unity
{
    internal sealed class MonoRunner : IRunner
    {
        public bool paused { get; set; }

        public bool stopped
        {
            get { return _stopFramesLeft > 0; }
        }

        public void StartCoroutine(IEnumerator task)
        {
            Behaviour().StartCoroutine(task);
        }

        public void StopAllCoroutines()
        {
            _stopFramesLeft = StopFrames;
        }

        internal void OnFrameEnded()
        {
            if (_stopFramesLeft > 0)
            {
                _stopFramesLeft--;
            }
        }

        RunnerBehaviour Behaviour()
        {
            if (_behaviour == null)
            {
                GameObject host = new GameObject("TaskRunner");
                host.hideFlags = HideFlags.HideInHierarchy;
                UnityEngine.Object.DontDestroyOnLoad(host);
                _behaviour = host.AddComponent<RunnerBehaviour>();
                _behaviour.Attach(this);
            }

            return _behaviour;
        }

        const int StopFrames = 2;

        RunnerBehaviour _behaviour;
        int _stopFramesLeft;
    }
}
