namespace PlayMaker
{
    internal sealed class GetNumCratesRemainingRequestResult : IPlaymakerRequestReturnResults
    {
        public int numCrates;

        public GetNumCratesRemainingRequestResult(int numCrates)
        {
            this.numCrates = numCrates;
        }

        public void SetDefaultReturnResults()
        {
            numCrates = 0;
        }
    }
}
