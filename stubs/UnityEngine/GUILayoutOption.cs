// Stand-in for the engine's GUILayoutOption: a layout hint for immediate-mode GUI controls.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
    }
}
