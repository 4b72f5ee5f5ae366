using Svelto.ServiceLayer;

internal interface FriendResultRequest : IServiceRequest<FriendResultData>
{
}
