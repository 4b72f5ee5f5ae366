using Svelto.IoC;
using UnityEngine;

internal sealed class LocalStartup : INetworkInitialisation
{
    private readonly IContainer _container;

    public LocalStartup(IContainer container)
    {
        _container = container;
    }

    public void Start()
    {
        Application.runInBackground = true;
        _container.Build<SinglePlayerSession>().Start();
    }
}
