using Simulation;
using Svelto.ES;

sealed class AeroflakWeaponEffectsEngine : WeaponImpactEffectsEngine
{
    public AeroflakWeaponEffectsEngine(HitInfoSubject hitInfoSubject) : base(hitInfoSubject)
    {
    }

    public override System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(AeroflakWeaponShootingNode), typeof(AeroflakProjectileNode) };
    }

    public override void Add(INode node)
    {
        AeroflakWeaponShootingNode weapon = node as AeroflakWeaponShootingNode;
        if (weapon != null)
        {
            AddWeapon(weapon);
            return;
        }

        AeroflakProjectileNode projectile = (AeroflakProjectileNode)node;
        AddProjectile(projectile.ID, projectile.projectileOwnerComponent, projectile.hitSomethingComponent);
    }

    public override void Remove(INode node)
    {
        AeroflakWeaponShootingNode weapon = node as AeroflakWeaponShootingNode;
        if (weapon != null)
        {
            RemoveWeapon(weapon);
            return;
        }

        AeroflakProjectileNode projectile = (AeroflakProjectileNode)node;
        RemoveProjectile(projectile.ID, projectile.hitSomethingComponent);
    }
}
