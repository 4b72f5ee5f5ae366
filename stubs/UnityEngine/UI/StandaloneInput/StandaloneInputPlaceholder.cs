// Stand-in for the engine's UnityEngine.UI.StandaloneInput namespace: the code names it in using lines only, so it holds one internal placeholder.
namespace UnityEngine.UI.StandaloneInput
{
    internal static class StandaloneInputPlaceholder
    {
    }
}
