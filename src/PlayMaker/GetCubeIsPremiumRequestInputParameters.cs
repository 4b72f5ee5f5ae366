namespace PlayMaker
{
    internal sealed class GetCubeIsPremiumRequestInputParameters : IPlaymakerRequestInputParameters
    {
        public int CubeIndex;

        public void Clear()
        {
            CubeIndex = 0;
        }
    }
}
