// Stand-in for the engine's TextureFormat: the pixel layouts of textures.
namespace UnityEngine
{
    public enum TextureFormat
    {
        ARGB32 = 5
    }
}
