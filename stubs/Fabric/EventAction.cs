// Stand-in for Fabric's EventAction: what a posted audio event asks for.
namespace Fabric
{
    public enum EventAction
    {
        PlaySound = 0,
        StopSound = 1,
        SetParameter = 7
    }
}
