using Svelto.ServiceLayer;

internal interface IFetchAccountInfoRequest : IAnswerOnComplete<IntTriple>, IServiceRequest
{
}
