using Simulation;
using Svelto.ES;
using UnityEngine;

sealed class WeaponReloadEngine : SingleNodeEngine<NextWeaponToFireNode>
{
    protected override void Add(NextWeaponToFireNode node)
    {
        node.shootingComponent.shotIsGoingToBeFired.subscribers += OnShotFired;
        node.shootingComponent.shotIsReadyToFire.subscribers += OnReloaded;
    }

    protected override void Remove(NextWeaponToFireNode node)
    {
        node.shootingComponent.shotIsGoingToBeFired.subscribers -= OnShotFired;
        node.shootingComponent.shotIsReadyToFire.subscribers -= OnReloaded;
    }

    void OnShotFired(IShootingComponent shootingComponent, int weaponId)
    {
        shootingComponent.justFired = true;
        shootingComponent.lastFireTime = Time.time;
    }

    void OnReloaded(IShootingComponent shootingComponent, int weaponId)
    {
        shootingComponent.justFired = false;
    }
}
