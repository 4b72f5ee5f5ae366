using Svelto.ServiceLayer;

internal sealed class InputMapper : ServiceRequestFactory, DataServiceFactory
{
    public InputMapper()
    {
        AddRelation<FriendRequest, StartFriendChatRequest>();
        AddRelation<FriendResultRequest, FriendChatResultRequest>();
        AddRelation<AcknowledgePenaltyRequest, FriendRequestOperation>();
        AddRelation<ModerationRequest, ModerationActionRequest>();
        AddRelation<IOperationRequest2, ServerOperationRequest2>();
    }
}
