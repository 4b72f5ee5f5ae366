using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

internal abstract class zq : IInjectableCommand<object>, ICommand
{
    private SpawnPointRequest _request;

    [Inject]
    internal NetworkEventDispatcher3 alaq { get; set; }

    [Inject]
    internal SpawnPointPoolBase SpawnPoints { private get; set; }

    [Inject]
    internal ITargetRegistry PlayerRegistry { private get; set; }

    public ICommand Inject(object data)
    {
        _request = data as SpawnPointRequest;
        return this;
    }

    public void Execute()
    {
        if (_request == null)
        {
            return;
        }
        int playerId = PlayerRegistry.GetLocalPlayerId();
        SpawningPoint point = SpawnPoints.GetSpawnPoint(PlayerRegistry.GetTeam(TargetType.Player, playerId));
        if (point == null)
        {
            return;
        }
        MechSpawnData spawnData = new MechSpawnData();
        spawnData.spawnPlayerId = playerId;
        spawnData.spawnPointRotation = point.transform.rotation;
        spawnData.spawnPointPosition = point.transform.position;
        spawnData.spawnVelocity = Vector3.zero;
        spawnData.spawnAngularVelocity = Vector3.zero;
        DispatchSpawnData(playerId, spawnData);
    }

    protected abstract void DispatchSpawnData(int id, MechSpawnData data);
}
