/*
 * Exposes a rotor audio GameObject and a Transform for an audio point, both read-only.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement.Rotors
{
    public interface IAudioGameObjectComponent
    {
        GameObject audioGameObject { get; }
        Transform audioPointTransform { get; }
    }
}
