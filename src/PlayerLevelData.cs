using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class PlayerLevelData : IPlayerLevelData
{
    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    public void OnLevelDataLoaded(Action<IList<LevelUpData>> callback)
    {
        RequestFactory.Create<ILevelUpDataRequest>()
            .SetAnswer(new ServiceAnswer<FasterReadOnlyList<LevelUpData>>(data => callback(data), ErrorWindow.ShowServiceErrorWindow))
            .Execute();
    }
}
