/*
 * Fires the cube launcher by building the ghost cube's current cube at its final grid position and
 * rotation. The new cube is then queued for collision validity checks and given a launch tween.
 */
using UnityEngine;
using Svelto;
namespace Mothership
{
    public class MirrorCubeLauncher : CubeLauncher
    {
        protected override void ActuallyFireCubeLauncher()
        {
            GridPosition gridPosition = _ghostCube.finalGridPos;
            Quaternion rotation = _ghostCube.GetFinalCubeRotation();
            GameObject launchedCube = machineBuilder.BuildCubeAtGridPosition(gridPosition, _ghostCube.adjacentGridPos, _ghostCube.cubeUp, _ghostCube.currentCube, _ghostCube.rotation, _ghostCube.cubeCaster, rotation);
            if (launchedCube != null)
            {
                CubeCollisionCheckerComponent checkerComponent = launchedCube.GetComponent<CubeCollisionCheckerComponent>();
                // An existing checker component is reused and one is added only when absent; it is
                // pointed at the shared machineCollisionChecker before queuing. When building
                // returns null, nothing else happens.
                if (checkerComponent == null)
                {
                    checkerComponent = launchedCube.AddComponent<CubeCollisionCheckerComponent>();
                }
                checkerComponent.machineCollisionChecker = machineCollisionChecker;
                checkerComponent.MoveToQueueCheckCollisionLayer();
				machineCollisionChecker.AddCubeForValidityQueueCheck (launchedCube);
                AddCubeLaunchTweener(launchedCube);
            }
        }
    }
}
