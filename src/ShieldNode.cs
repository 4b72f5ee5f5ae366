using Svelto.ES;

internal sealed class ShieldNode : NodeWithID
{
    public Simulation.IShieldLifetimeComponent shieldLifetimeComponent;
}
