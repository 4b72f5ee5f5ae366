// Stand-in for the engine's Shader: a shader asset known by its name.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
    }
}
