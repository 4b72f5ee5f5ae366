using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface IFetchRewardCountsTask : IAnswerOnComplete<TripleCounter>, IServiceRequest, ITask
{
}
