using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface IFetchStatsTask : IAnswerOnComplete<CombatStats>, IServiceRequest, ITask
{
}
