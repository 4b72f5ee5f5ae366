/*
 * Task that can be paused and resumed.
 */
namespace Svelto.Tasks
{
    public interface IPausableTask
    {
        void Pause();
        void Resume();
    }
}
