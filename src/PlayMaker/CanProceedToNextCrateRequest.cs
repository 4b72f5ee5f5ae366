namespace PlayMaker
{
    internal sealed class CanProceedToNextCrateRequest
    {
    }
}
