namespace Simulation
{
    public interface IBoosterActivationComponent
    {
        int ownerId { get; }
    }
}
