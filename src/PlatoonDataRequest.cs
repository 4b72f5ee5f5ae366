using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal class PlatoonDataRequest : DefaultAlternativeService<ItemGroup2>, PlatoonRequest
{
    private static bool _loaded;

    public PlatoonDataRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), 0)
    {
    }

    public void Complete()
    {
        _loaded = false;
    }

    public override void Execute()
    {
        if (_loaded && GetAnswer() != null && GetAnswer().succeed != null)
        {
            GetAnswer().succeed((ItemGroup2)InviteRegistry.ActivePlatoon.Clone());
            return;
        }
        base.Execute();
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.GetPlatoonData;
    }

    protected override ItemGroup2 ParseResponse(OperationResponse response)
    {
        InviteRegistry.ActivePlatoon = PlatoonDataParser.ParsePlatoon(response);
        _loaded = true;
        return (ItemGroup2)InviteRegistry.ActivePlatoon.Clone();
    }
}
