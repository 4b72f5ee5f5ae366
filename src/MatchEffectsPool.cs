using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class MatchEffectsPool : EffectsPool, IDependencyInjectable
{
    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        RequestFactory.Create<IGameModeRequest>().SetAnswer(new ServiceAnswer<GroupServiceResponse>(game => SetServer(game.groupId, game.formationIndex, game.groupName))).Execute();
    }
}
