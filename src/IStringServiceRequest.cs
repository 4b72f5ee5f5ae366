using Svelto.ServiceLayer;

internal interface IStringServiceRequest : IAnswerOnComplete<string>, IServiceRequest
{
}
