using Svelto.ES;
using UnityEngine;

namespace Simulation
{
	public class LaserWeaponEntityDescriptor :  EntityDescriptor
	{
		/// <summary>
		/// This shares most node types with the rocket launcher's list. It adds damage buff and
		/// protonivity upgrade nodes and lacks lock-on, and it uses laser-specific stats, shooting
		/// and effects nodes. The array is shared by every laser weapon descriptor.
		/// </summary>
		static readonly INodeBuilder[] _nodesToBuild = 
        {
            new NodeBuilder<RemoveEntityNode>(),
            new NodeBuilder<LoadLaserWeaponStatsNode>(),
            new NodeBuilder<WeaponAimNode>(),
            new NodeBuilder<WeaponSwitchNode>(),
            new NodeBuilder<LaserWeaponShootingNode>(),
            new NodeBuilder<WeaponFireTimingNode>(),
            new NodeBuilder<WeaponDamageBuffNode>(),
			new NodeBuilder<WeaponProtonivityUpgradeNode>(),
            new NodeBuilder<ZoomNode>(),
            new NodeBuilder<NextWeaponToFireNode>(),
            new NodeBuilder<LaserWeaponEffectsNode>(),
            new NodeBuilder<WeaponOverclockNode>(),
            new NodeBuilder<WeaponWithoutLaserPointerNode>(),
            new NodeBuilder<ShootingAfterEffectsNode>(),
            new NodeBuilder<WeaponAccuracyNode>(),
            new NodeBuilder<CrosshairWeaponTrackerNode>(),
            new NodeBuilder<HardwareHealthStatusNode>(),
            new NodeBuilder <CrosshairWeaponNoFireStateTrackerNode>(),
            new NodeBuilder<SmartWeaponFireNode>()
		};

		public LaserWeaponEntityDescriptor(object[] componentsImplementor) : base(_nodesToBuild, componentsImplementor)
		{
		}
	}
	
	public class LaserWeaponEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
	{
		public EntityDescriptor BuildDescriptorType()
		{
			// Every MonoBehaviour on this GameObject, including this holder, is passed as a
			// component implementor, so the scripts here must supply what the listed nodes
			// require.
			return new LaserWeaponEntityDescriptor(gameObject.GetComponents<MonoBehaviour>());
		}
	}
}
