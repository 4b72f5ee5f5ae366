// Stand-in for the engine's WaitForEndOfFrame: a coroutine resumes at the end of the frame, after LateUpdate.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
