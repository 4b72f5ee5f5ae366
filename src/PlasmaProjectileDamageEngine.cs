using Simulation;

sealed class PlasmaProjectileDamageEngine : ProjectileDamageEngine<PlasmaProjectileNode>
{
    protected override void Add(PlasmaProjectileNode node)
    {
        Subscribe(node.hitSomethingComponent);
    }

    protected override void Remove(PlasmaProjectileNode node)
    {
        Unsubscribe(node.hitSomethingComponent);
    }
}
