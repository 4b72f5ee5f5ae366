using System.Collections.Generic;
using Svelto.Ticker;

internal sealed class TowerNetworkService : ITickable
{
    private const float HIT_LIFETIME = 1f;

    private readonly Dictionary<TargetType, Dictionary<int, float>> _lastHitTimes = new Dictionary<TargetType, Dictionary<int, float>>();

    private readonly List<int> _expired = new List<int>();

    private float _time;

    public void RecordSnapshotHit(PlacedItemSnapshot hitData, TargetType targetType)
    {
        Record(targetType, hitData.firingMachineId);
    }

    public void broadcastFusionTowerFired(PlacedItemSnapshot towerData, TargetType targetType)
    {
        Record(targetType, towerData.firingMachineId);
    }

    public void RecordShotHit(WeaponHitMessage hitData, TargetType targetType)
    {
        Record(targetType, hitData.firingMachineId);
    }

    public void RecordDamagePacketHit(MachineDamagePacket damagePacket, TargetType targetType)
    {
        Record(targetType, damagePacket.targetMachineId);
    }

    public void Tick(float deltaSec)
    {
        _time += deltaSec;
        foreach (Dictionary<int, float> hits in _lastHitTimes.Values)
        {
            _expired.Clear();
            foreach (KeyValuePair<int, float> hit in hits)
            {
                if (_time - hit.Value > HIT_LIFETIME)
                {
                    _expired.Add(hit.Key);
                }
            }
            for (int i = 0; i < _expired.Count; i++)
            {
                hits.Remove(_expired[i]);
            }
        }
    }

    private void Record(TargetType targetType, int targetId)
    {
        Dictionary<int, float> hits;
        if (!_lastHitTimes.TryGetValue(targetType, out hits))
        {
            hits = new Dictionary<int, float>();
            _lastHitTimes[targetType] = hits;
        }
        hits[targetId] = _time;
    }
}
