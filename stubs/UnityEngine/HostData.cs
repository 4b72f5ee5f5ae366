// Stand-in for the engine's HostData: a game host listed by the legacy master server.
namespace UnityEngine
{
    public sealed class HostData
    {
    }
}
