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
        string playerName = Authentication.User.Instance().Username;
        _container.Build<ITargetRegistry>().SetLocalPlayerId(LocalPlayerId);
        commandBuilder.Build<awt>().syo(LocalPlayerId, LocalTeam, playerName, _container.Build<MachineSpawner3>().GetMachine(playerName)).Execute();
        _container.Build<SceneEvents>().MachineRegistered(playerName, LocalPlayerId);
        _container.Build<MachineSpawner>().NotifyLevel(LocalPlayerId);
        _container.Build<RespawnPlayerController>().SendLogin();
    }
}
