using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

abstract class ProjectileShootingEngine<TShootingNode> : INodeEngine<INode>, INodesEngine where TShootingNode : WeaponShootingNode
{
    protected ProjectileShootingEngine(WeaponFiredObservable weaponFiredObservable)
    {
        _weaponFiredObservable = weaponFiredObservable;
    }

    [Inject]
    internal IProjectileSpawner ProjectileSpawner { get; private set; }

    [Inject]
    internal ShotCounter ShotCounter { get; private set; }

    public System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(TShootingNode) };
    }

    public void Add(INode node)
    {
        TShootingNode shootingNode = (TShootingNode)node;
        shootingNode.projectileCreationComponent.createProjectile.subscribers += HandleProjectileFired;
        _shootingNodes[shootingNode.ID] = shootingNode;
    }

    public void Remove(INode node)
    {
        TShootingNode shootingNode = (TShootingNode)node;
        shootingNode.projectileCreationComponent.createProjectile.subscribers -= HandleProjectileFired;
        _shootingNodes.Remove(shootingNode.ID);
    }

    void HandleProjectileFired(IProjectileCreationComponent projectileCreationComponent, int weaponId)
    {
        TShootingNode weapon;
        if (_shootingNodes.TryGetValue(weaponId, out weapon))
        {
            Vector3 muzzlePosition = WeaponAim.GetMuzzlePosition(weapon.muzzleFlashComponent);
            Vector3 launchDirection = projectileCreationComponent.launchDirection;
            ProjectileSpawner.Dispatch(weapon, ref muzzlePosition, ref launchDirection);

            weapon.afterEffectsComponent.applyRecoil.Dispatch(ref weaponId);
            weapon.afterEffectsComponent.applyCamShake.Dispatch(ref weaponId);
            weapon.afterEffectsComponent.playMuzzleFlash.Dispatch(ref weaponId);
            weapon.afterEffectsComponent.playFiringSound.Dispatch(ref weaponId);

            ShotCounter.CountShot(weapon.weaponOwner.machineId);

            if (weapon.weaponOwner.weaponOwnedByMe)
            {
                float weaponFireCost = weapon.weaponFireCostComponent.weaponFireCost;
                _weaponFiredObservable.Dispatch(ref weaponFireCost);
            }
        }
    }

    readonly WeaponFiredObservable _weaponFiredObservable;
    readonly Dictionary<int, TShootingNode> _shootingNodes = new Dictionary<int, TShootingNode>();
}
