using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

internal sealed class ITargetRegistry
{
    private sealed class Target
    {
        public int team;
        public bool cloaked;
        public bool isProtected;
        public readonly Dictionary<InventoryItem, int> damageByItem = new Dictionary<InventoryItem, int>();
    }

    private readonly Dictionary<TargetType, Dictionary<int, Target>> _targets = new Dictionary<TargetType, Dictionary<int, Target>>();
    private readonly Dictionary<int, uint> _effortByTarget = new Dictionary<int, uint>();
    private readonly List<Action> _readyCallbacks = new List<Action>();
    private Action<int, uint, bool> _ratingListeners;
    private int _localPlayerId = -1;

    public void RegisterTarget(TargetType targetType, int id, int team)
    {
        Dictionary<int, Target> targets;
        if (_targets.TryGetValue(targetType, out targets) == false)
        {
            targets = new Dictionary<int, Target>();
            _targets[targetType] = targets;
        }
        targets[id] = new Target { team = team };
        NotifyReadyIfLocalRegistered();
    }

    public void Unregister(TargetType targetType, int id)
    {
        Dictionary<int, Target> targets;
        if (_targets.TryGetValue(targetType, out targets))
        {
            targets.Remove(id);
        }
        if (targetType == TargetType.Player)
        {
            _effortByTarget.Remove(id);
        }
    }

    public void SetLocalPlayerId(int playerId)
    {
        _localPlayerId = playerId;
        NotifyReadyIfLocalRegistered();
    }

    public void SetCloaked(TargetType targetType, int id, bool cloaked)
    {
        Find(targetType, id).cloaked = cloaked;
    }

    public void SetProtected(TargetType targetType, int id, bool isProtected)
    {
        Find(targetType, id).isProtected = isProtected;
    }

    public bool HasEntity(TargetType targetType, int id)
    {
        return TryFind(targetType, id) != null;
    }

    public bool IsRegistered(TargetType targetType, int id)
    {
        return HasEntity(targetType, id);
    }

    public bool HasParticipantID(TargetType targetType, int id)
    {
        return HasEntity(targetType, id);
    }

    public bool IsMachineOfType(TargetType targetType, int id)
    {
        return HasEntity(targetType, id);
    }

    public bool ContainsTarget(TargetType targetType, int id)
    {
        return HasEntity(targetType, id);
    }

    public int GetLocalTargetId()
    {
        return _localPlayerId;
    }

    public int GetLocalPlayerId()
    {
        return _localPlayerId;
    }

    public int GetMyMachineId()
    {
        return _localPlayerId;
    }

    public int GetPlayerId()
    {
        return _localPlayerId;
    }

    public int GetLocalPlayerMachineId()
    {
        return _localPlayerId;
    }

    public int GetOwnerMachineId()
    {
        return _localPlayerId;
    }

    public bool HasLocalPlayer()
    {
        return HasEntity(TargetType.Player, _localPlayerId);
    }

    public void WhenReady(Action onReady)
    {
        if (HasLocalPlayer())
        {
            onReady();
        }
        else
        {
            _readyCallbacks.Add(onReady);
        }
    }

    public int GetLocalTeam()
    {
        return GetTargetTeam(TargetType.Player, _localPlayerId);
    }

    public int GetLocalPlayerTeam()
    {
        return GetLocalTeam();
    }

    public bool IsLocalPlayerRegistered()
    {
        return HasLocalPlayer();
    }

    public bool HasEnemyPlayers()
    {
        int localTeam = GetLocalTeam();
        Dictionary<int, Target> players;
        if (_targets.TryGetValue(TargetType.Player, out players))
        {
            foreach (Target player in players.Values)
            {
                if (player.team != localTeam)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool IsLocalPlayer(TargetType targetType, int id)
    {
        return targetType == TargetType.Player && id == _localPlayerId && HasEntity(targetType, id);
    }

    public bool IsLocal(TargetType targetType, int id)
    {
        return IsLocalPlayer(targetType, id);
    }

    public bool IsLocalPlayerTarget(TargetType targetType, int id)
    {
        return IsLocalPlayer(targetType, id);
    }

    public bool IsLocalTarget(TargetType targetType, int id)
    {
        return IsLocalPlayer(targetType, id);
    }

    public bool isLocalTarget(TargetType targetType, int id)
    {
        return IsLocalPlayer(targetType, id);
    }

    public bool IsEntityLocalPlayer(TargetType targetType, int id)
    {
        return IsLocalPlayer(targetType, id);
    }

    public bool IsValidLocal(TargetType targetType, int id)
    {
        return IsLocalPlayer(targetType, id);
    }

    public bool IsMyMachine(TargetType targetType, int id)
    {
        return IsLocalPlayer(targetType, id);
    }

    public bool IsPlayer(TargetType targetType, int id)
    {
        return IsLocalPlayer(targetType, id);
    }

    public bool IsTargetOfType(TargetType targetType, int id)
    {
        return IsLocalPlayer(targetType, id);
    }

    public int GetTargetTeam(TargetType targetType, int id)
    {
        Target target = TryFind(targetType, id);
        return target != null ? target.team : -1;
    }

    public int GetTeam(TargetType targetType, int id)
    {
        return GetTargetTeam(targetType, id);
    }

    public bool IsLocalTeam(int team)
    {
        return HasLocalPlayer() && team == GetLocalTeam();
    }

    public bool IsMyTeam(int team)
    {
        return IsLocalTeam(team);
    }

    public bool IsTeamBaseHealthNode(int team)
    {
        return IsLocalTeam(team) && GetTargetIdsOnTeam(TargetType.TeamBase, team).Count > 0;
    }

    public bool IsOnLocalTeam(TargetType targetType, int id)
    {
        return HasEntity(targetType, id) && IsLocalTeam(GetTargetTeam(targetType, id));
    }

    public bool IsOnMyTeam(TargetType targetType, int id)
    {
        return IsOnLocalTeam(targetType, id);
    }

    public bool IsTeamMate(TargetType targetType, int id)
    {
        return IsOnLocalTeam(targetType, id);
    }

    public bool IsParticipant(TargetType targetType, int id)
    {
        return IsOnLocalTeam(targetType, id);
    }

    public IList<int> GetTargetIds(TargetType targetType)
    {
        return GetPlayerIds(targetType);
    }

    public List<int> GetPlayerIds(TargetType targetType)
    {
        Dictionary<int, Target> targets;
        if (_targets.TryGetValue(targetType, out targets))
        {
            return new List<int>(targets.Keys);
        }
        return new List<int>();
    }

    public IList<int> GetTargetIdsOnTeam(TargetType targetType, int team)
    {
        List<int> ids = new List<int>();
        Dictionary<int, Target> targets;
        if (_targets.TryGetValue(targetType, out targets))
        {
            foreach (KeyValuePair<int, Target> entry in targets)
            {
                if (entry.Value.team == team)
                {
                    ids.Add(entry.Key);
                }
            }
        }
        return ids;
    }

    public ReadOnlyCollection<int> GetActiveEntitiesIndices(TargetType targetType, int team)
    {
        return new ReadOnlyCollection<int>(GetTargetIdsOnTeam(targetType, team));
    }

    public int GetTargetCount(TargetType targetType, int team)
    {
        return GetTargetIdsOnTeam(targetType, team).Count;
    }

    public bool IsCloaked(TargetType targetType, int id)
    {
        Target target = TryFind(targetType, id);
        return target != null && target.cloaked;
    }

    public List<int> GetNonCloakedIds(TargetType targetType)
    {
        List<int> ids = GetPlayerIds(targetType);
        ids.RemoveAll(id => IsCloaked(targetType, id));
        return ids;
    }

    public bool isProtected(TargetType targetType, int id)
    {
        Target target = TryFind(targetType, id);
        return target != null && target.isProtected;
    }

    public void AddItemDamage(TargetType targetType, int id, InventoryItem item, int damage, ref Dictionary<InventoryItem, int> damageByItem)
    {
        Target target = Find(targetType, id);
        int total;
        target.damageByItem.TryGetValue(item, out total);
        total += damage;
        target.damageByItem[item] = total;
        damageByItem[item] = total;
    }

    public void AccumulateEffort(int id, Dictionary<InventoryItem, int> damageByItem, List<RayHitInfo> sources)
    {
        uint effort;
        _effortByTarget.TryGetValue(id, out effort);
        foreach (int damage in damageByItem.Values)
        {
            effort += (uint)damage;
        }
        _effortByTarget[id] = effort;
        if (_ratingListeners != null)
        {
            _ratingListeners(id, effort, HasEntity(TargetType.Player, id));
        }
    }

    public List<InventoryItem> TakeDamagedItems(TargetType targetType, int id)
    {
        Target target = TryFind(targetType, id);
        if (target == null)
        {
            return new List<InventoryItem>();
        }
        List<InventoryItem> damagedItems = new List<InventoryItem>(target.damageByItem.Keys);
        target.damageByItem.Clear();
        return damagedItems;
    }

    public void AddRatingListener(Action<int, uint, bool> listener)
    {
        _ratingListeners += listener;
    }

    public void RemoveRatingListener(Action<int, uint, bool> listener)
    {
        _ratingListeners -= listener;
    }

    private Target TryFind(TargetType targetType, int id)
    {
        Dictionary<int, Target> targets;
        Target target;
        if (_targets.TryGetValue(targetType, out targets) && targets.TryGetValue(id, out target))
        {
            return target;
        }
        return null;
    }

    private Target Find(TargetType targetType, int id)
    {
        Target target = TryFind(targetType, id);
        if (target == null)
        {
            throw new KeyNotFoundException(targetType + " " + id);
        }
        return target;
    }

    private void NotifyReadyIfLocalRegistered()
    {
        if (_readyCallbacks.Count == 0 || HasLocalPlayer() == false)
        {
            return;
        }
        Action[] callbacks = _readyCallbacks.ToArray();
        _readyCallbacks.Clear();
        for (int i = 0; i < callbacks.Length; i++)
        {
            callbacks[i]();
        }
    }
}
