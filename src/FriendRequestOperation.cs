using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

sealed class FriendRequestOperation : PhotonRequestBase2,
    IServiceRequest<FriendRequestData>
{
    private FriendRequestData _friendRequestData;

    public FriendRequestOperation()
        : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518578258), PhotonApplicationType.GameServer)
    {

    }

    protected override byte OperationCode()
    {
        return 6;
    }

    public void Inject(FriendRequestData friendRequestData)
    {
        _friendRequestData = friendRequestData;
    }

    protected override OperationRequest BuildOperationRequest()
    {
        OperationRequest request = new OperationRequest()
        {
            OperationCode = OperationCode(),
            Parameters = new Dictionary<byte, object>()
                                {
                                    { (byte)10, _friendRequestData.friendName },
                                    { (byte)9, _friendRequestData.requestId.ToString("D") },
                                },
        };

        return request;
    }
}
