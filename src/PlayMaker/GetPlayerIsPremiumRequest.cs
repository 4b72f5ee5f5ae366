namespace PlayMaker
{
    internal sealed class GetPlayerIsPremiumRequest
    {
    }
}
