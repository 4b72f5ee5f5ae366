// Stand-in for the engine's SkinnedMeshRenderer: draws a skinned mesh, with the renderer's enabled flag and materials.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
