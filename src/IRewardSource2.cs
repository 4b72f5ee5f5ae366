using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface IRewardSource2 : IAnswerOnComplete<System.Collections.Generic.Dictionary<uint, uint>>, IServiceRequest, ITask
{
}
