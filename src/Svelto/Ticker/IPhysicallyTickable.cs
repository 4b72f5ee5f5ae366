/*
 * Receives a physics tick with elapsed seconds as a float.
 */
namespace Svelto.Ticker
{
    public interface IPhysicallyTickable : ITickableBase
    {
        void PhysicsTick(float deltaSec);
    }
}
