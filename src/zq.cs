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
        spawnData.dxj = playerId;
        spawnData.dxi = point.transform.rotation;
        spawnData.dxh = point.transform.position;
        spawnData.dxk = Vector3.zero;
        spawnData.dxl = Vector3.zero;
        __nf73e2ef77635896536d72292(playerId, spawnData);
    }

    protected abstract void __nf73e2ef77635896536d72292(int id, MechSpawnData data);
}
