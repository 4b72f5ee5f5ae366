// Stand-in for the engine's Collision: what a physics contact reports to scripts; with no simulation, none is made.
namespace UnityEngine
{
    public class Collision
    {
    }
}
