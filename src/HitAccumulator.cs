using System.Collections.Generic;
using Simulation;
using UnityEngine;

internal sealed class HitAccumulator
{
    private readonly Dictionary<InventoryItem, int> _damageByItem = new Dictionary<InventoryItem, int>();
    private readonly Queue<InventoryItem> _frontier = new Queue<InventoryItem>();
    private readonly HashSet<InventoryItem> _visited = new HashSet<InventoryItem>();

    public Dictionary<InventoryItem, int> adym(InventoryItem hitItem, int damage, IProjectileDamageStatsComponent damageStats, BadgeEventSource machine, Rigidbody rigidbody, TargetType targetType)
    {
        _damageByItem.Clear();
        Spread(hitItem, damage, damageStats, machine, _damageByItem, targetType);
        return _damageByItem;
    }

    public void AddClusteredExplosion(InventoryItem hitItem, int damage, IProjectileDamageStatsComponent damageStats, BadgeEventSource machine, ref Dictionary<InventoryItem, int> cluster, TargetType targetType)
    {
        if (cluster == null)
        {
            cluster = new Dictionary<InventoryItem, int>();
        }
        Spread(hitItem, damage, damageStats, machine, cluster, targetType);
    }

    public void adyp(int machineId, Dictionary<InventoryItem, int> damageByItem, ref List<RayHitInfo> hits, TargetType targetType, BadgeEventSource machine)
    {
        if (hits == null)
        {
            hits = new List<RayHitInfo>(damageByItem.Count);
        }
        foreach (KeyValuePair<InventoryItem, int> entry in damageByItem)
        {
            if (entry.Value <= 0)
            {
                continue;
            }
            RayHitInfo hit = new RayHitInfo();
            hit.vin = machineId;
            hit.hitCell = entry.Key.cubeGridPos;
            hit.hitAmount = entry.Value;
            hits.Add(hit);
        }
    }

    public void AddClusteredForces(int machineId, Dictionary<InventoryItem, int> cluster, ref List<RayHitInfo> hits, TargetType targetType, BadgeEventSource machine)
    {
        adyp(machineId, cluster, ref hits, targetType, machine);
    }

    private void Spread(InventoryItem hitItem, int damage, IProjectileDamageStatsComponent damageStats, BadgeEventSource machine, Dictionary<InventoryItem, int> damageByItem, TargetType targetType)
    {
        if (hitItem == null || damage <= 0)
        {
            return;
        }
        float remaining = damage;
        if (targetType == TargetType.TeamBase || targetType == TargetType.FusionTower)
        {
            remaining *= damageStats.protoniumDamageScale;
        }
        if (hitItem.shieldAmount > 0)
        {
            remaining *= damageStats.shieldDamageScale;
        }
        _frontier.Clear();
        _visited.Clear();
        _frontier.Enqueue(hitItem);
        _visited.Add(hitItem);
        bool first = true;
        while (_frontier.Count > 0 && remaining >= 1f)
        {
            InventoryItem item = _frontier.Dequeue();
            int already;
            damageByItem.TryGetValue(item, out already);
            int healthLeft = item.remainingHealth - already;
            if (healthLeft > 0)
            {
                int applied = Mathf.Min(healthLeft, Mathf.CeilToInt(remaining));
                damageByItem[item] = already + applied;
                remaining -= applied;
            }
            if (first)
            {
                remaining *= damageStats.damageRatioConducted;
                first = false;
            }
            if (remaining >= 1f && machine != null)
            {
                EnqueueNeighbours(item.cubeGridPos, machine);
            }
        }
    }

    private void EnqueueNeighbours(Byte3 cell, BadgeEventSource machine)
    {
        TryEnqueue(cell.x + 1, cell.y, cell.z, machine);
        TryEnqueue(cell.x - 1, cell.y, cell.z, machine);
        TryEnqueue(cell.x, cell.y + 1, cell.z, machine);
        TryEnqueue(cell.x, cell.y - 1, cell.z, machine);
        TryEnqueue(cell.x, cell.y, cell.z + 1, machine);
        TryEnqueue(cell.x, cell.y, cell.z - 1, machine);
    }

    private void TryEnqueue(int x, int y, int z, BadgeEventSource machine)
    {
        if (x < 0 || y < 0 || z < 0 || x > byte.MaxValue || y > byte.MaxValue || z > byte.MaxValue)
        {
            return;
        }
        InventoryItem neighbour = ShotKeyFactory.GetItemAtCell(new Byte3((byte)x, (byte)y, (byte)z), machine);
        if (neighbour != null && !neighbour.IsDestroyed() && _visited.Add(neighbour))
        {
            _frontier.Enqueue(neighbour);
        }
    }
}
