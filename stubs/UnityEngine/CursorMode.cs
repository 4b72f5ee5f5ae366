// Stand-in for the engine's CursorMode: whether a custom cursor is drawn by hardware or software.
namespace UnityEngine
{
    public enum CursorMode
    {
        Auto = 0
    }
}
