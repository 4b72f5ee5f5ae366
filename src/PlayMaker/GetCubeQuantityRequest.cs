namespace PlayMaker
{
    internal sealed class GetCubeQuantityRequest
    {
    }
}
