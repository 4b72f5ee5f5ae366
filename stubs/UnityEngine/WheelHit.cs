// Stand-in for the engine's WheelHit: where a wheel touches the ground; with no simulation, it stays empty.
namespace UnityEngine
{
    public struct WheelHit
    {
    }
}
