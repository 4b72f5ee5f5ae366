using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal sealed class LeavePlatoonRequest : AnswerableServiceRequest, ILeavePlatoonRequest
{
    public LeavePlatoonRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)SocialOperationCode.LeavePlatoon;
    }

    protected override byte GetDefaultKind()
    {
        return (byte)PhotonApplicationType.Social;
    }

    protected override void ProcessResponse(OperationResponse response)
    {
        if (response.ReturnCode != 0)
        {
            serviceBehaviour.errorCode = response.ReturnCode;
            throw new System.Exception(response.DebugMessage);
        }
        InviteRegistry.ActivePlatoon = new ItemGroup2();
    }

    public override void Execute()
    {
        CubeDataSingleton.GetInstance().AddEntry(new RequestHandler(this));
    }
}
