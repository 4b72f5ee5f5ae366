/*
 * Defines the node set for a rocket launcher entity, and a MonoBehaviour holder that builds that
 * descriptor. The holder passes every MonoBehaviour on its GameObject as the component
 * implementors, so those scripts must supply the components the listed nodes need.
 */
using Simulation.Hardware.Weapons.RocketLauncher;
using Svelto.ES;
using UnityEngine;

namespace Simulation.Hardware.Weapons.RocketLauncher
{
	public class RocketLauncherEntityDescriptor : EntityDescriptor
	{
		/// <summary>
		/// One static array is shared by every rocket launcher descriptor. Adding or removing a
		/// builder here changes the nodes of every rocket launcher entity built afterwards.
		/// </summary>
		static readonly INodeBuilder[] _nodesToBuild =
		{
			new NodeBuilder<RemoveEntityNode>(),
			new NodeBuilder<LoadRocketLauncherStatsNode>(),
			new NodeBuilder<WeaponAimNode>(),
			new NodeBuilder<LockOnTargetNode>(),
			new NodeBuilder<WeaponSwitchNode>(),
			new NodeBuilder<RocketLauncherShootingNode>(),
			new NodeBuilder<WeaponFireTimingNode>(),
			new NodeBuilder<NextWeaponToFireNode>(),
			new NodeBuilder<RocketLauncherEffectsNode>(),
			new NodeBuilder<ZoomNode>(),
			new NodeBuilder<WeaponOverclockNode>(),
			new NodeBuilder<WeaponWithoutLaserPointerNode>(),
			new NodeBuilder<ShootingAfterEffectsNode>(),
			new NodeBuilder<WeaponAccuracyNode>(),
            new NodeBuilder<CrosshairWeaponTrackerNode>(),
            new NodeBuilder<HardwareHealthStatusNode>(),
            new NodeBuilder<CrosshairWeaponNoFireStateTrackerNode>(),
            new NodeBuilder<SmartWeaponFireNode>()
		};

		public RocketLauncherEntityDescriptor(object[] componentsImplementor) : base(_nodesToBuild, componentsImplementor)
		{
		}
	}

	// Always keep context below the entity descriptor! otherwise IDE has occasional issue to find the right decriptor.
	public class RocketLauncherEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
	{
		public EntityDescriptor BuildDescriptorType()
		{
			// GetComponents returns every MonoBehaviour on this GameObject, including this holder
			// itself.
			return new RocketLauncherEntityDescriptor(gameObject.GetComponents<MonoBehaviour>());
		}
	}
}
