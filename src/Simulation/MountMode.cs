/*
 * Lists two mount orientations, MountVertical and MountHorizontal, which take the default values
 * zero and one.
 */
namespace Simulation
{
    public enum MountMode
    {
        MountVertical,
        MountHorizontal
    }
}
