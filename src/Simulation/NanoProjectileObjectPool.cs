namespace Simulation
{
    public class NanoProjectileObjectPool : ObjectPool<NanoProjectileMonoBehaviour>
    {
    }
}
