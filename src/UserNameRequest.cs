using Svelto.ServiceLayer;

internal interface UserNameRequest : IAnswerOnComplete<string>, IServiceRequest
{
}
