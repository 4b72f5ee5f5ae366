using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface IProgressTask : IAnswerOnComplete<System.TimeSpan>, IServiceRequest, ITask
{
}
