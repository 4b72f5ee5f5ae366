using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface IFusionTowersRequest : IAnswerOnComplete<FusionTowersData>, IServiceRequest, ITask
{
}
