/*
 * Receives a regular Tick with elapsed seconds as a float.
 */
namespace Svelto.Ticker
{
    public interface ITickable : ITickableBase
    {
        void Tick(float deltaSec);
    }
}
