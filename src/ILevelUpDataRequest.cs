using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface ILevelUpDataRequest : IAnswerOnComplete<Svelto.DataStructures.FasterReadOnlyList<LevelUpData>>, IServiceRequest, ITask
{
}
