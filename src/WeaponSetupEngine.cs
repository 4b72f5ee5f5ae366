using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using UnityEngine;

sealed class WeaponSetupEngine : INodesEngine, IWaitForFrameworkInitialization
{
    public System.Type[] AcceptedNodes()
    {
        return new System.Type[]
        {
            typeof(LaserWeaponShootingNode),
            typeof(PlasmaWeaponShootingNode),
            typeof(NanoWeaponShootingNode),
            typeof(AeroflakWeaponShootingNode),
            typeof(RocketLauncherShootingNode),
            typeof(IonDistorterShootingNode)
        };
    }

    public void Add(INode node)
    {
        WeaponShootingNode weapon = (WeaponShootingNode)node;
        if (_frameworkInitialized)
        {
            SetupWeapon(weapon);
        }
        else
        {
            _pendingWeapons.Add(weapon);
        }
    }

    public void Remove(INode node)
    {
        _pendingWeapons.Remove((WeaponShootingNode)node);
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        _frameworkInitialized = true;
        for (int i = 0; i < _pendingWeapons.Count; i++)
        {
            SetupWeapon(_pendingWeapons[i]);
        }
        _pendingWeapons.Clear();
    }

    static void SetupWeapon(WeaponShootingNode weapon)
    {
        weapon.muzzleFlashComponent.activeMuzzleFlash = 0;

        weapon.shootingComponent.justFired = false;
        weapon.shootingComponent.lastFireTime = float.MinValue;

        Transform barrel = weapon.weaponRotationTransforms.verticalTransform;
        if (barrel != null)
        {
            Vector3 forward = barrel.forward;
            weapon.aimingComponent.direction = forward;
            weapon.aimingComponent.targetPoint = barrel.position + forward;
            weapon.projectileCreationComponent.launchDirection = forward;
        }
    }

    readonly List<WeaponShootingNode> _pendingWeapons = new List<WeaponShootingNode>();
    bool _frameworkInitialized;
}
