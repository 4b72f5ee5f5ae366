using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface bky : IAnswerOnComplete<TripleCounter>, IServiceRequest, ITask
{
}
