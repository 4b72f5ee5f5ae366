// Stand-in for the engine's HideFlags: editor visibility flags of an object.
namespace UnityEngine
{
    public enum HideFlags
    {
        HideInHierarchy = 1
    }
}
