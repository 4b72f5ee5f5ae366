using UnityEngine;

namespace Svelto.Tasks.Unity
{
    internal sealed class RunnerBehaviour : MonoBehaviour
    {
        internal void Attach(MonoRunner runner)
        {
            _runner = runner;
        }

        void LateUpdate()
        {
            if (_runner != null)
            {
                _runner.OnFrameEnded();
            }
        }

        MonoRunner _runner;
    }
}
