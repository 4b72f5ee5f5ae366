namespace PlayMaker
{
    internal sealed class CanProceedToNextCrateRequestReturn : IPlaymakerRequestReturnResults
    {
        public bool canProceed;

        public CanProceedToNextCrateRequestReturn(bool canProceed)
        {
            this.canProceed = canProceed;
        }

        public void SetDefaultReturnResults()
        {
            canProceed = false;
        }
    }
}
