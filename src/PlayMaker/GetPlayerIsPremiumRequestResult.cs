namespace PlayMaker
{
    internal sealed class GetPlayerIsPremiumRequestResult : IPlaymakerRequestReturnResults
    {
        public bool isPremium;

        public GetPlayerIsPremiumRequestResult(bool isPremium)
        {
            this.isPremium = isPremium;
        }

        public void SetDefaultReturnResults()
        {
            isPremium = false;
        }
    }
}
