/*
 * Groups two integer item-count settings and two float settings, start and scale, into one
 * value-type record of diminishing-returns parameters.
 */
namespace Simulation.Hardware.Movement
{
    public struct DiminishingReturnsParameters
    {
        public int numValidItems;
        public int numItemsMinScale;
        public float diminishingReturnsStart;
        public float diminishingReturnsScale;
    }
}
