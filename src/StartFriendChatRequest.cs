using System.Collections.Generic;
using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;

internal sealed class StartFriendChatRequest : ChatAnswerableRequest, FriendRequest
{
    private string _friendName;

    public void Inject(string friendName)
    {
        _friendName = friendName;
    }

    protected override byte GetOperationCode()
    {
        return (byte)ChatOperationCode.StartFriendChat;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object> { { (byte)ChatParameterCode.Receiver, _friendName } };
        return request;
    }
}
