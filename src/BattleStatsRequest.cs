using Svelto.ServiceLayer;

internal interface BattleStatsRequest : IServiceRequest<bool>, IAnswerOnComplete
{
}
