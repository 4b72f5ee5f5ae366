namespace Simulation
{
    public class AeroflakProjectileObjectPool : ObjectPool<BaseProjectileMonoBehaviour>
    {
    }
}
