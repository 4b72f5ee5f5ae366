/*
 * Exposes a read-only audio name for when a weapon does not fire.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponNoFireAudioComponent
    {
        string noFireAudio { get; }
    }
}
