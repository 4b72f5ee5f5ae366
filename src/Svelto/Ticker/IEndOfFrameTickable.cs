/*
 * Receives an end-of-frame tick with elapsed seconds as a float.
 */
namespace Svelto.Ticker
{
    public interface IEndOfFrameTickable : ITickableBase
    {
        void EndOfFrameTick(float deltaSec);
    }
}
