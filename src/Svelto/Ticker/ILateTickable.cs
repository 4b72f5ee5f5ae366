/*
 * Receives a late tick with elapsed seconds as a float.
 */
namespace Svelto.Ticker
{
    public interface ILateTickable : ITickableBase
    {
        void LateTick(float deltaSec);
    }
}
