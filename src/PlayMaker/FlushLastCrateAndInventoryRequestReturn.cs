namespace PlayMaker
{
    internal sealed class FlushLastCrateAndInventoryRequestReturn : IPlaymakerRequestReturnResults
    {
        public void SetDefaultReturnResults()
        {
        }
    }
}
