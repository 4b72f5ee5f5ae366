using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface bbq : IAnswerOnComplete<CombatStats>, IServiceRequest, ITask
{
}
