namespace PlayMaker
{
    internal sealed class GetCubeNameRequestInputParameters : IPlaymakerRequestInputParameters
    {
        public int CubeIndex;

        public void Clear()
        {
            CubeIndex = 0;
        }
    }
}
