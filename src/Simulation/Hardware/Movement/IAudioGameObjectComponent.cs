/*
 * Exposes one read-only Unity GameObject, audioGO, for movement-part audio.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement
{
    public interface IAudioGameObjectComponent
    {
        GameObject audioGO { get; }
    }
}
