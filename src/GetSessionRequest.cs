using Svelto.ServiceLayer;

internal interface GetSessionRequest : IAnswerOnComplete<PlaceholderData>, IServiceRequest
{
}
