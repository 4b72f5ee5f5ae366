using Svelto.ServiceLayer;

internal interface IFetchCounterRequest : IAnswerOnComplete<uint>, IServiceRequest
{
}
