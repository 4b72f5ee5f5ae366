using System.Collections.Generic;
using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;

internal sealed class StartFriendChatRequest : AnswerableServiceRequest, FriendRequest
{
    private string _friendName;

    public StartFriendChatRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518578258), 0)
    {
    }

    public void Inject(string friendName)
    {
        _friendName = friendName;
    }

    protected override byte GetOperationCode()
    {
        return (byte)ChatOperationCode.StartFriendChat;
    }

    protected override byte GetDefaultKind()
    {
        return (byte)PhotonApplicationType.Chat;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object> { { (byte)ChatParameterCode.Receiver, _friendName } };
        return request;
    }

    public override void Execute()
    {
        SharedContext.GetInstance().AddItem(new RequestHandler(this));
    }
}
