using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface EarningsRequest : IAnswerOnComplete<long>, IServiceRequest<bool>, ITask
{
}
