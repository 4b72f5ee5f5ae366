// Stand-in for the engine's Cursor: the mouse cursor's lock state, visibility and image, kept as state.
namespace UnityEngine
{
    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }

        public static bool visible { get; set; } = true;

        internal static Texture2D Image { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Image = texture;
        }

        internal static void ResetState()
        {
            lockState = CursorLockMode.None;
            visible = true;
            Image = null;
        }
    }
}
