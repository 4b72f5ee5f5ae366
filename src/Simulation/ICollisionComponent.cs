/*
 * Exposes four Dispatchers, each typed on this component, for Unity collision enter and exit and
 * for trigger enter and exit.
 */
using Simulation;
using UnityEngine;

namespace Simulation
{
    public interface ICollisionComponent
    {
        Dispatcher<ICollisionComponent, Collision>  onCollisionEnter    { get; }
        Dispatcher<ICollisionComponent, Collision>  onCollisionExit     { get; }
        /// <summary>
        /// Trigger events carry a Collider rather than a Collision, matching the arguments of
        /// Unity's trigger callbacks.
        /// </summary>
        Dispatcher<ICollisionComponent, Collider>   onTriggerEnter      { get; }
        Dispatcher<ICollisionComponent, Collider>   onTriggerExit       { get; }
    }
}
