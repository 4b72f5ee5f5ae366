namespace PlayMaker
{
    internal sealed class GetCubeIsPremiumRequest
    {
    }
}
