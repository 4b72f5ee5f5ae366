// Stand-in for the engine's GUILayout: immediate-mode GUI controls; nothing is drawn.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options)
        {
        }
    }
}
