// Stand-in for the engine's Space: whether a transform operation is in world or local coordinates.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }
}
