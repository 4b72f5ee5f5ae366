using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    public class CubeLauncher : MonoBehaviour
    {
        public float launchDuration = 0.2f;

        internal GhostCube _ghostCube;
        internal MachineEditorBuilder machineBuilder;
        internal MachineCollisionChecker machineCollisionChecker;

        private readonly List<Transform> _launched = new List<Transform>();
        private readonly List<float> _launchTimes = new List<float>();

        [Inject]
        internal GhostCube GhostCube { set { _ghostCube = value; } }

        [Inject]
        internal MachineEditorBuilder MachineBuilder { set { machineBuilder = value; } }

        [Inject]
        internal MachineCollisionChecker CollisionChecker { set { machineCollisionChecker = value; } }

        public void FireCubeLauncher()
        {
            if (_ghostCube != null && _ghostCube.isVisible)
            {
                ActuallyFireCubeLauncher();
            }
        }

        protected virtual void ActuallyFireCubeLauncher()
        {
            GameObject launchedCube = machineBuilder.BuildCubeAtGridPosition(_ghostCube.finalGridPos, _ghostCube.adjacentGridPos, _ghostCube.cubeUp, _ghostCube.currentCube, _ghostCube.rotation, _ghostCube.cubeCaster, _ghostCube.GetFinalCubeRotation());
            if (launchedCube != null)
            {
                AddCubeLaunchTweener(launchedCube);
            }
        }

        internal void AddCubeLaunchTweener(GameObject cube)
        {
            cube.transform.localScale = Vector3.zero;
            _launched.Add(cube.transform);
            _launchTimes.Add(0f);
        }

        private void Update()
        {
            for (int i = _launched.Count - 1; i >= 0; i--)
            {
                float elapsed = _launchTimes[i] + Time.deltaTime;
                float progress = launchDuration > 0f ? Mathf.Clamp01(elapsed / launchDuration) : 1f;
                if (_launched[i] != null)
                {
                    _launched[i].localScale = Vector3.one * progress;
                }
                if (progress >= 1f || _launched[i] == null)
                {
                    _launched.RemoveAt(i);
                    _launchTimes.RemoveAt(i);
                }
                else
                {
                    _launchTimes[i] = elapsed;
                }
            }
        }
    }
}
