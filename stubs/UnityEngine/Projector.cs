// Stand-in for the engine's Projector: a projected texture, switched on and off through enabled; nothing is drawn.
namespace UnityEngine
{
    public class Projector : Behaviour
    {
    }
}
