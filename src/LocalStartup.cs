using NetworkEvents;
using Svelto.IoC;
using UnityEngine;

internal sealed class LocalStartup : INetworkInitialisation
{
    private const int LocalPlayerId = 0;
    private const int LocalTeam = 0;

    private readonly IContainer _container;

    public LocalStartup(IContainer container)
    {
        _container = container;
    }

    public void Start()
    {
        Application.runInBackground = true;
        _container.Build<SinglePlayerSession>().Start();
        CommandBuilder commandBuilder = _container.Build<CommandBuilder>();
        _container.Build<NetworkEventSender>().RegisterCommand<MechSpawnData>(NetworkEvent.FreeRespawnPoint, commandBuilder.Build<PlayerHealthCommand>());
        _container.Build<SpawnPointPoolBase>().SetSpawnPoints(LocalTeam, Object.FindObjectsOfType<SpawningPoint>());
        PlayerRegistrationData registration = new PlayerRegistrationData { playerId = LocalPlayerId, team = LocalTeam, playerName = Authentication.User.Instance().Username };
        commandBuilder.Build<PlayerRegistrationCommand>().Inject(registration).Execute();
        _container.Build<MachineSpawner>().NotifyLevel(LocalPlayerId);
        _container.Build<RespawnPlayerController>().SendLogin();
    }
}
