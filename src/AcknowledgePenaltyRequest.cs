using Svelto.ServiceLayer;

internal interface AcknowledgePenaltyRequest : IServiceRequest<FriendRequestData>
{
}
