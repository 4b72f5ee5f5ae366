// Stand-in for the engine's LensFlare: a lens flare effect, switched on and off through enabled; nothing is drawn.
namespace UnityEngine
{
    public class LensFlare : Behaviour
    {
    }
}
