// Stand-in for the engine's YieldInstruction: the base of what a coroutine can wait on.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
