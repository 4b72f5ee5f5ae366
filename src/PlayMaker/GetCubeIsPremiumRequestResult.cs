namespace PlayMaker
{
    internal sealed class GetCubeIsPremiumRequestResult : IPlaymakerRequestReturnResults
    {
        public bool isPremium;

        public GetCubeIsPremiumRequestResult(bool isPremium)
        {
            this.isPremium = isPremium;
        }

        public void SetDefaultReturnResults()
        {
            isPremium = false;
        }
    }
}
