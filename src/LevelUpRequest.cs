using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface LevelUpRequest : IAnswerOnComplete<LevelUpData2>, IServiceRequest, ITask
{
}
