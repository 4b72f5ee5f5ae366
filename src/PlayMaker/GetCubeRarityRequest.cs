namespace PlayMaker
{
    internal sealed class GetCubeRarityRequest
    {
    }
}
