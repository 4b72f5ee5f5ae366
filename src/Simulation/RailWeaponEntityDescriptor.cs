/*
 * Builds a rail weapon entity from the given components. It uses the laser weapon's stats,
 * shooting and effects nodes together with shared weapon nodes for aim, damage buff, fire timing,
 * switching, zoom, overclock, accuracy, crosshair tracking, health status and smart fire. Every
 * entry in the table produces a node when the descriptor is built.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
	public class RailWeaponEntityDescriptor : EntityDescriptor
	{
		private static readonly INodeBuilder[] _nodesToBuild;

		public RailWeaponEntityDescriptor(object[] components) : base(_nodesToBuild, components)
		{
		}

		static RailWeaponEntityDescriptor()
		{
			// The declared length has to equal the number of builders listed, or the initializer
			// will not compile.
			_nodesToBuild = new INodeBuilder[19]
			{
				new NodeBuilder<RemoveEntityNode>(),
				new NodeBuilder<LoadLaserWeaponStatsNode>(),
				new NodeBuilder<LaserWeaponShootingNode>(),
				new NodeBuilder<NextWeaponToFireNode>(),
				new NodeBuilder<WeaponAimNode>(),
				new NodeBuilder<WeaponDamageBuffNode>(),
				new NodeBuilder<WeaponProtonivityUpgradeNode>(),
				new NodeBuilder<WeaponFireTimingNode>(),
				new NodeBuilder<WeaponSwitchNode>(),
				new NodeBuilder<ZoomNode>(),
				new NodeBuilder<LaserWeaponEffectsNode>(),
				new NodeBuilder<WeaponWithLaserPointerNode>(),
				new NodeBuilder<WeaponOverclockNode>(),
				new NodeBuilder<ShootingAfterEffectsNode>(),
				new NodeBuilder<WeaponAccuracyNode>(),
				new NodeBuilder<CrosshairWeaponTrackerNode>(),
				new NodeBuilder<HardwareHealthStatusNode>(),
				new NodeBuilder<CrosshairWeaponNoFireStateTrackerNode>(),
				new NodeBuilder<SmartWeaponFireNode>()
			};
		}
	}
}
