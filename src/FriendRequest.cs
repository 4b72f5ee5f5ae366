using Svelto.ServiceLayer;

internal interface FriendRequest : IServiceRequest<string>, IAnswerOnComplete
{
}
