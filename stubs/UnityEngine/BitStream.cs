// Stand-in for the engine's BitStream: the legacy network's serialization stream.
namespace UnityEngine
{
    public sealed class BitStream
    {
    }
}
