// Stand-in for the engine's ScriptableObject: a script-held data asset.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
