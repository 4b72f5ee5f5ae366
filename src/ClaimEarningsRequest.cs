using Svelto.ServiceLayer;

internal interface ClaimEarningsRequest : IAnswerOnComplete<IntTriple>, IServiceRequest
{
}
