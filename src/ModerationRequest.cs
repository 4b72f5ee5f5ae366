using Svelto.ServiceLayer;

internal interface ModerationRequest : IServiceRequest<ModerationParameters>, IAnswerOnComplete
{
}
