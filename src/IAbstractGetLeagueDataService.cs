using Svelto.ServiceLayer;
using Svelto.Tasks;

internal interface IAbstractGetLeagueDataService : IAnswerOnComplete<GetLeagueDataAnswer>, IServiceRequest, ITask
{
    void ClearCachedLeague();
}
