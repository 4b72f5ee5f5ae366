/*
 * Exposes one read-only Unity Transform for an entity.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface ITransformComponent
    {
        Transform T { get; }
    }
}
