namespace PlayMaker
{
    internal sealed class HasMoreCratesLeftRequest
    {
    }
}
