internal sealed class RefreshPlatoonRequest : PlatoonDataRequest, IRefreshPlatoonRequest
{
    public override void Execute()
    {
        Complete();
        base.Execute();
    }
}
