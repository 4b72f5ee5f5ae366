/*
 * Exposes a read-only firing audio name for a weapon.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponFiringAudioComponent
    {
        string firingAudio { get; }
    }
}
