/*
 * Lists four ping kinds with explicit values zero to three: move here, going here, danger and
 * unknown.
 */
namespace Simulation
{
    public enum PingType
    {
        MOVE_HERE = 0,
        GOING_HERE = 1,
        DANGER = 2,
        UNKNOWN = 3
    };
}
