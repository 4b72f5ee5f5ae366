// Stand-in for the engine's coroutine scheduling: the kinds of wait a coroutine can be in.
namespace UnityEngine
{
    internal enum CoroutineWait
    {
        NextFrame,
        Seconds,
        EndOfFrame,
        Target
    }
}
