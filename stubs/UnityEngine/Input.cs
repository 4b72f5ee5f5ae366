// Stand-in for the engine's Input: keys, mouse buttons, axes and typed text of the current frame, as the input script gives them.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return InputState.MousePosition; }
        }

        public static string inputString
        {
            get { return InputState.Text; }
        }

        public static bool GetKey(KeyCode key)
        {
            return InputState.IsHeld(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return InputState.WasPressed(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return InputState.WasPressed(KeyCode.Mouse0 + button);
        }

        public static float GetAxis(string axisName)
        {
            return InputState.Axis(axisName);
        }
    }
}
