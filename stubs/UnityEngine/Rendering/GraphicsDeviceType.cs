// Stand-in for the engine's GraphicsDeviceType: the graphics API in use; this stand-in has none.
namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        Null = 4
    }
}
