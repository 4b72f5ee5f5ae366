// Stand-in for the engine's MeshFilter: the component that gives an object its mesh, found by type; no mesh data is kept.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
    }
}
