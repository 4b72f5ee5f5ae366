namespace PlayMaker
{
    internal sealed class GetCrateTypeRequest
    {
    }
}
