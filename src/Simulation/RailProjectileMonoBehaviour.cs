namespace Simulation
{
    public sealed class RailProjectileMonoBehaviour : BaseProjectileMonoBehaviour
    {
    }
}
