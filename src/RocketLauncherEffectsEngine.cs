using Simulation;
using Svelto.ES;
using UnityEngine;

sealed class RocketLauncherEffectsEngine : WeaponImpactEffectsEngine
{
    public RocketLauncherEffectsEngine(HitInfoSubject hitInfoSubject) : base(hitInfoSubject)
    {
    }

    public override System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(RocketLauncherShootingNode), typeof(RocketLauncherProjectileNode) };
    }

    public override void Add(INode node)
    {
        RocketLauncherShootingNode weapon = node as RocketLauncherShootingNode;
        if (weapon != null)
        {
            AddWeapon(weapon);
            return;
        }

        RocketLauncherProjectileNode projectile = (RocketLauncherProjectileNode)node;
        AddProjectile(projectile.ID, projectile.hitSomethingComponent is Component ? ((Component)projectile.hitSomethingComponent).GetComponent<IProjectileOwnerComponent>() : null, projectile.hitSomethingComponent);
    }

    public override void Remove(INode node)
    {
        RocketLauncherShootingNode weapon = node as RocketLauncherShootingNode;
        if (weapon != null)
        {
            RemoveWeapon(weapon);
            return;
        }

        RocketLauncherProjectileNode projectile = (RocketLauncherProjectileNode)node;
        RemoveProjectile(projectile.ID, projectile.hitSomethingComponent);
    }
}
