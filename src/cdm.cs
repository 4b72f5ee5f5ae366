using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface cdm : IServiceRequest<string>, IAnswerOnComplete<SceneParameters>, ITask
{
}
