/*
 * Turns plasma weapon fire events into projectiles and effects. Add subscribes to each node's
 * projectile-creation event and indexes the node by ID, and Remove undoes both. When the event
 * fires, the handler finds the node by the pointer it receives, spawns the projectile at the
 * muzzle along the launch direction, and triggers recoil, camera shake, muzzle flash and firing
 * sound. For weapons the local player owns, it also reports the fire cost.
 */
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using System.Collections.Generic;
using UnityEngine;

sealed class PlasmaShotEngine : INodeEngine<INode>, INodesEngine
{
	public PlasmaShotEngine(WeaponFiredObservable weaponFiredObservable)
	{
        _weaponFiredObservable = weaponFiredObservable;
	}

	[Inject]
	internal IProjectileSpawner ProjectileSpawner { get; private set; }

	public System.Type[] AcceptedNodes()
	{
		return new System.Type[] { typeof(PlasmaWeaponShootingNode) };
	}

	public void Add(INode node)
	{
		PlasmaWeaponShootingNode plasmaWeaponShootingNode = (PlasmaWeaponShootingNode)node;
		// Dictionary.Add throws on a duplicate ID, so each node must be added only once before it
		// is removed.
		plasmaWeaponShootingNode.projectileCreationComponent.createProjectile.subscribers += HandleProjectileFired;
		_shootingNodesds.Add(plasmaWeaponShootingNode.ID, plasmaWeaponShootingNode);
	}

	public void Remove(INode node)
	{
		PlasmaWeaponShootingNode plasmaWeaponShootingNode = (PlasmaWeaponShootingNode)node;
		plasmaWeaponShootingNode.projectileCreationComponent.createProjectile.subscribers -= HandleProjectileFired;
		_shootingNodesds.Remove(plasmaWeaponShootingNode.ID);
	}

	void HandleProjectileFired(IProjectileCreationComponent projectileCreationComponent, int projectileEcsPtr)
	{
		PlasmaWeaponShootingNode _weapon;
		// Events whose pointer matches no registered node are ignored.
		if (_shootingNodesds.TryGetValue(projectileEcsPtr, out _weapon))
		{
			Vector3 ligthPosition = WeaponAim.GetMuzzlePosition(_weapon.muzzleFlashComponent);
            Vector3 projectileLaunchDirection = projectileCreationComponent.launchDirection;
            ProjectileSpawner.Dispatch(_weapon, ref ligthPosition, ref projectileLaunchDirection);

			_weapon.afterEffectsComponent.applyRecoil.Dispatch(ref projectileEcsPtr);
			_weapon.afterEffectsComponent.applyCamShake.Dispatch(ref projectileEcsPtr);
			_weapon.afterEffectsComponent.playMuzzleFlash.Dispatch(ref projectileEcsPtr);
			_weapon.afterEffectsComponent.playFiringSound.Dispatch(ref projectileEcsPtr);

			// Only the local player's own shots report a cost, so shots from other players'
			// weapons never reach this observable.
			if (_weapon.weaponOwner.weaponOwnedByMe)
			{
				float weaponFireCost = _weapon.weaponFireCostComponent.weaponFireCost;
				_weaponFiredObservable.Dispatch(ref weaponFireCost);
			}
		}
	}

	WeaponFiredObservable _weaponFiredObservable;
	Dictionary<int, PlasmaWeaponShootingNode> _shootingNodesds = new Dictionary<int, PlasmaWeaponShootingNode>();
}
