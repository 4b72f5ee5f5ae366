/*
 * Exposes a CameraShake instance with its duration, its magnitude and an enabled flag, all
 * read-only, for shaking the camera.
 */
using Simulation;
using UnityEngine;

namespace Simulation
{
    public interface ICameraShakeComponent
    {
        CameraShake      cameraShake             { get; }
        float            cameraShakeDuration     { get; }
        float            cameraShakeMagnitude    { get; }
        bool             camShakeEnabled         { get; }
    }
}
