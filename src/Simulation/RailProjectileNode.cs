/*
 * ProjectileNode with no added fields, kept as a separate type for rail projectiles.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class RailProjectileNode : ProjectileNode
	{
	}
}
