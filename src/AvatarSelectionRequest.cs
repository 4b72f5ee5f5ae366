using Svelto.ServiceLayer;

internal interface AvatarSelectionRequest : IAnswerOnComplete<AvatarInfo>, IServiceRequest
{
}
