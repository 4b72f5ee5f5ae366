using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface ICounterRequest : IAnswerOnComplete<int>, IServiceRequest, ITask
{
}
