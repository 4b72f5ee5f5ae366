using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface agf : IAnswerOnComplete, IServiceRequest<ur>, ITask
{
}
