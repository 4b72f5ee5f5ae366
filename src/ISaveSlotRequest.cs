using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface ISaveSlotRequest : IAnswerOnComplete, IServiceRequest<ur>, ITask
{
}
