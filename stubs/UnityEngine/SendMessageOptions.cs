// Stand-in for the engine's SendMessageOptions: whether a message must find a receiver.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
