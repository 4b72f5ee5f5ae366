namespace PlayMaker
{
    internal sealed class GetCubeQuantityRequestResult : IPlaymakerRequestReturnResults
    {
        public uint quantity;

        public GetCubeQuantityRequestResult(uint quantity)
        {
            this.quantity = quantity;
        }

        public void SetDefaultReturnResults()
        {
            quantity = 0;
        }
    }
}
