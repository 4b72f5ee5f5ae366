// Stand-in for the engine's UnityAction: the callback a UnityEvent calls.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
