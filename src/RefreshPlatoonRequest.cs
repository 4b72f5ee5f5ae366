internal sealed class RefreshPlatoonRequest : PlatoonDataRequest, afk
{
    public override void Execute()
    {
        Complete();
        base.Execute();
    }
}
