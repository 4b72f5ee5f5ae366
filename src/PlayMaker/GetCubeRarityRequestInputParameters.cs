namespace PlayMaker
{
    internal sealed class GetCubeRarityRequestInputParameters : IPlaymakerRequestInputParameters
    {
        public int CubeIndex;

        public void Clear()
        {
            CubeIndex = 0;
        }
    }
}
