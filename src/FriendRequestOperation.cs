/*
 * Builds game-server operation request 6 from injected FriendRequestData, carrying a penalty type
 * and a date; Inject must run before CreateRequest, which reads _friendRequestData.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

sealed class FriendRequestOperation : PhotonRequestBase2,
    IServiceRequest<FriendRequestData>, AcknowledgePenaltyRequest
{
    private FriendRequestData _friendRequestData;

    public FriendRequestOperation()
        : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518578258), PhotonApplicationType.GameServer)
    {

    }

    protected override byte GetOperationCode()
    {
        return 6;
    }

    public void Inject(FriendRequestData friendRequestData)
    {
        _friendRequestData = friendRequestData;
    }

    protected override OperationRequest CreateRequest()
    {
        // Key 10 holds the penalty type as its integer enum value. Key 9 holds the date as a
        // round-trip "o" string, formatted with the invariant culture so the text does not depend
        // on the client's locale.
        OperationRequest request = new OperationRequest()
        {
            OperationCode = GetOperationCode(),
            Parameters = new Dictionary<byte, object>()
                                {
                                    { (byte)10, (int)_friendRequestData.penaltyType },
                                    { (byte)9, _friendRequestData.date.ToString("o", System.Globalization.CultureInfo.InvariantCulture) },
                                },
        };

        return request;
    }
}
