namespace PlayMaker
{
    internal sealed class GetCubeNameRequest
    {
    }
}
