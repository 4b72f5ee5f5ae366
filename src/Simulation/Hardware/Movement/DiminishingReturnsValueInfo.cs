namespace Simulation.Hardware.Movement
{
    public struct DiminishingReturnsValueInfo
    {
        public readonly int id;
        public readonly int numItems;
        public readonly int valueIndex;

        public DiminishingReturnsValueInfo(int id, int numItems, int valueIndex)
        {
            this.id = id;
            this.numItems = numItems;
            this.valueIndex = valueIndex;
        }
    }
}
