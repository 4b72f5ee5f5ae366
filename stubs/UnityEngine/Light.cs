// Stand-in for the engine's Light: a light source, switched on and off through enabled; nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
    }
}
