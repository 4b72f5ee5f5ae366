using Simulation;
using Svelto.ES;

sealed class ImpactEffectsEngine : WeaponImpactEffectsEngine
{
    public ImpactEffectsEngine(HitInfoSubject hitInfoSubject) : base(hitInfoSubject)
    {
    }

    public override System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(IonDistorterShootingNode), typeof(IonDistorterProjectileNode) };
    }

    public override void Add(INode node)
    {
        IonDistorterShootingNode weapon = node as IonDistorterShootingNode;
        if (weapon != null)
        {
            AddWeapon(weapon);
            return;
        }

        IonDistorterProjectileNode projectile = (IonDistorterProjectileNode)node;
        AddProjectile(projectile.ID, projectile.projectileOwnerComponent, projectile.hitSomethingComponent);
    }

    public override void Remove(INode node)
    {
        IonDistorterShootingNode weapon = node as IonDistorterShootingNode;
        if (weapon != null)
        {
            RemoveWeapon(weapon);
            return;
        }

        IonDistorterProjectileNode projectile = (IonDistorterProjectileNode)node;
        RemoveProjectile(projectile.ID, projectile.hitSomethingComponent);
    }
}
