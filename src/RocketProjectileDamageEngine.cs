using Simulation;

sealed class RocketProjectileDamageEngine : ProjectileDamageEngine<RocketLauncherProjectileNode>
{
    protected override void Add(RocketLauncherProjectileNode node)
    {
        Subscribe(node.hitSomethingComponent);
    }

    protected override void Remove(RocketLauncherProjectileNode node)
    {
        Unsubscribe(node.hitSomethingComponent);
    }
}
