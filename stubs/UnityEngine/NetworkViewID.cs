// Stand-in for the engine's NetworkViewID: the identity of a legacy network view.
namespace UnityEngine
{
    public struct NetworkViewID
    {
    }
}
