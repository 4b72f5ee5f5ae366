// Stand-in for the engine's ParticleSystemRenderer: draws particles, with the renderer's enabled flag and materials.
namespace UnityEngine
{
    public class ParticleSystemRenderer : Renderer
    {
    }
}
