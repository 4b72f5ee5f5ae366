namespace PlayMaker
{
    internal sealed class GetCubeQuantityRequestInputParameters : IPlaymakerRequestInputParameters
    {
        public int CubeIndex;

        public void Clear()
        {
            CubeIndex = 0;
        }
    }
}
