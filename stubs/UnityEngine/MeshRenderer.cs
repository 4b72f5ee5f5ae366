// Stand-in for the engine's MeshRenderer: draws a mesh, with the renderer's enabled flag and materials.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
