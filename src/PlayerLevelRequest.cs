using Svelto.ServiceLayer;

internal interface PlayerLevelRequest : IAnswerOnComplete<uint[]>, IServiceRequest
{
}
