using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface IProgress : IAnswerOnComplete<RecoilData>, IServiceRequest, ITask
{
}
