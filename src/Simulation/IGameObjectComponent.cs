/*
 * Exposes one read-only Unity GameObject for an entity.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IGameObjectComponent
    {
        GameObject gameObject { get; }
    }
}
