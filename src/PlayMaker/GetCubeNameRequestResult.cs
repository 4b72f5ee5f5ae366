namespace PlayMaker
{
    internal sealed class GetCubeNameRequestResult : IPlaymakerRequestReturnResults
    {
        public string name;

        public GetCubeNameRequestResult(string name)
        {
            this.name = name;
        }

        public void SetDefaultReturnResults()
        {
            name = string.Empty;
        }
    }
}
