/*
 * Pairs a createProjectile Dispatcher, which has an int payload, with a settable launch direction
 * vector.
 */
using Svelto.ES.Legacy;
using Simulation;
using UnityEngine;

namespace Simulation
{
    public interface IProjectileCreationComponent
    {
        Dispatcher<IProjectileCreationComponent, int> createProjectile { get; }
        Vector3 launchDirection { get; set; }
    }
}
