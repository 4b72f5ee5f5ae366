// Stand-in for the engine's CursorLockMode: whether the mouse cursor is free, locked to the centre or confined to the window.
namespace UnityEngine
{
    public enum CursorLockMode
    {
        None = 0,
        Locked = 1
    }
}
