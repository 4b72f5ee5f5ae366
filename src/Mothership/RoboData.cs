using Svelto.IoC;

namespace Mothership
{
    internal sealed class RoboData
    {
        [Inject]
        internal BadgeEventSource MachineCubes { private get; set; }

        public void GetCPULoad(out uint cpuLoad)
        {
            cpuLoad = 0;
            foreach (InventoryItem cube in MachineCubes.GetPlayers())
            {
                cpuLoad += cube.GetPartCubeData().cpuRating;
            }
        }
    }
}
