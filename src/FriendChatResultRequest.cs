using System.Collections.Generic;
using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;

internal sealed class FriendChatResultRequest : PhotonRequestBase2, FriendResultRequest
{
    private FriendResultData _result;

    public FriendChatResultRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518578258), PhotonApplicationType.Chat)
    {
    }

    public void Inject(FriendResultData result)
    {
        _result = result;
    }

    protected override byte GetOperationCode()
    {
        return (byte)ChatOperationCode.FriendChatResponse;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object>
        {
            { (byte)ChatParameterCode.Receiver, _result.Name },
            { (byte)ChatParameterCode.Result, (int)_result.Value }
        };
        return request;
    }
}
