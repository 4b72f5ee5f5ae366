namespace PlayMaker
{
    internal sealed class GetCubeGameObjectsRequest
    {
    }
}
