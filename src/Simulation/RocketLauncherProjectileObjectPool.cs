namespace Simulation
{
    public class RocketLauncherProjectileObjectPool : ObjectPool<BaseProjectileMonoBehaviour>
    {
    }
}
