/*
 * Exposes one read-only Unity Rigidbody for an entity.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IRigidBodyComponent
    {
        Rigidbody rb { get; }
    }
}
