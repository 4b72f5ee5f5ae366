// Stand-in for the engine's RuntimePlatform: the platforms the player can run on.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        LinuxPlayer = 13
    }
}
