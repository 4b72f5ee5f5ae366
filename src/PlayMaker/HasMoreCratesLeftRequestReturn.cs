namespace PlayMaker
{
    internal sealed class HasMoreCratesLeftRequestReturn : IPlaymakerRequestReturnResults
    {
        public bool hasMoreCrates;
        public int numCrates;

        public HasMoreCratesLeftRequestReturn(bool hasMoreCrates, int numCrates)
        {
            this.hasMoreCrates = hasMoreCrates;
            this.numCrates = numCrates;
        }

        public void SetDefaultReturnResults()
        {
            hasMoreCrates = false;
            numCrates = 0;
        }
    }
}
