/*
 * Declares the laser projectile's MonoBehaviour, a plain projectile node, an object pool type for
 * reusing those MonoBehaviours, and a trail node. The trail node gathers transform, movement
 * stats, lifetime, alive state, hit and trail-effect components for code that draws the laser's
 * trail.
 */
using UnityEngine;
using Svelto.ES;

namespace Simulation
{
    public sealed class LaserProjectileMonoBehaviour : BaseProjectileMonoBehaviour { }

    public sealed class LaserProjectileTrailNode : NodeWithID
    {
        public ITransformComponent transformComponent;
        public IProjectileAliveComponent projectileAliveComponent;
        public ILaserProjectileTrailEffects trailEffects;
        public IProjectileMovementStatsComponent movementComponent;
        public IProjectileAliveComponent projectileAliveCOmponent;
        public IProjectileTimeComponent projectileTimeComponent;
        public IHitSomethingComponent hitSomethingComponent;
    }

    public sealed class LaserProjectileNode : ProjectileNode { }

    public class LaserProjectileObjectPool : ObjectPool<LaserProjectileMonoBehaviour> { }
}
