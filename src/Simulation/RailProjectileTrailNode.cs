/*
 * Gathers the transform, trail effects, movement stats, alive state, timing and hit state a rail
 * projectile's trail needs.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class RailProjectileTrailNode : NodeWithID
	{
		public ITransformComponent transformComponent;

		public IRailProjectileTrailComponent trailEffects;

		public IProjectileMovementStatsComponent movementComponent;

		public IProjectileAliveComponent projectileAliveComponent;

		public IProjectileTimeComponent projectileTimeComponent;

		public IHitSomethingComponent hitSomethingComponent;
	}
}
