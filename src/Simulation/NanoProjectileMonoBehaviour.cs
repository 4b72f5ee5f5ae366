namespace Simulation
{
    public sealed class NanoProjectileMonoBehaviour : BaseProjectileMonoBehaviour
    {
    }
}
