/*
 * Exposes one read-only Unity Animator for weapon animation.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponAnimationComponent
    {
        Animator animator { get; }
    }
}
