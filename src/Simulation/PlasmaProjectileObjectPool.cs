namespace Simulation
{
    public class PlasmaProjectileObjectPool : ObjectPool<BaseProjectileMonoBehaviour>
    {
    }
}
