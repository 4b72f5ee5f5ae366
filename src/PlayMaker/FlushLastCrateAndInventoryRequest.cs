namespace PlayMaker
{
    internal sealed class FlushLastCrateAndInventoryRequest
    {
    }
}
