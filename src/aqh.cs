using Svelto.ServiceLayer;

internal interface aqh : IAnswerOnComplete<string>, IServiceRequest
{
}
