using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class PlatoonInvitesRequest : DefaultAlternativeService<string[]>, py
{
    private static string[] _cachedInvites;

    public PlatoonInvitesRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), 0)
    {
    }

    public void Complete()
    {
        _cachedInvites = null;
    }

    public override void Execute()
    {
        if (_cachedInvites != null && GetAnswer() != null && GetAnswer().succeed != null)
        {
            GetAnswer().succeed((string[])_cachedInvites.Clone());
            return;
        }
        base.Execute();
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.GetPlatoonInvites;
    }

    protected override string[] ParseResponse(OperationResponse response)
    {
        _cachedInvites = PlatoonDataParser.ParseInvites(response);
        return (string[])_cachedInvites.Clone();
    }
}
