using Svelto.ServiceLayer;

internal interface IStatsPairRequest : IAnswerOnComplete<StatsPair>, IServiceRequest
{
}
