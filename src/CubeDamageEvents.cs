using System;
using Svelto.DataStructures;

internal sealed class CubeDamageEvents
{
    private Action<int, int> _machineDestroyed;
    private Action _localPlayerDestroyed;
    private Action<int, int> _targetDestroyed;
    private Action<int> _targetRemoved;
    private Action<int, int> _cubeDamaged;
    private Action<int, FasterList<InventoryItem>, bool> _cubesDestroyed;
    private Action<int, int, FasterList<InventoryItem>> _towerDamaged;
    private Action<int, int, FasterList<InventoryItem>, bool> _activeFusionHit;
    private Action<int, FasterList<InventoryItem>, bool> _upgradeHit;
    private Action _hit;
    private Action _worldConstructed;
    private Action<int, FasterList<InventoryItem>, bool> _groupChanged;
    private Action<int, int, FasterList<InventoryItem>, bool> _cubesDamaged;
    private Action<int, FasterList<InventoryItem>, bool> _localCubesDamaged;
    private Action<int, int, FasterList<InventoryItem>> _healthDecreased;
    private Action<int, FasterList<InventoryItem>, bool> _itemsDestroyed;
    private Action<int, int> _heal;

    public void AddMachineDestroyedListener(Action<int, int> listener)
    {
        _machineDestroyed += listener;
    }

    public void RemoveMachineDestroyedListener(Action<int, int> listener)
    {
        _machineDestroyed -= listener;
    }

    public void AddMachineDestroyedListener(Action listener)
    {
        _localPlayerDestroyed += listener;
    }

    public void RemoveMachineDestroyedListener(Action listener)
    {
        _localPlayerDestroyed -= listener;
    }

    public void NotifyMachineDestroyed(int destroyedId, int destroyerId)
    {
        if (_machineDestroyed != null)
        {
            _machineDestroyed(destroyedId, destroyerId);
        }
    }

    public void AddPlayerDestroyedListener(Action<int, int> listener)
    {
        _machineDestroyed += listener;
    }

    public void RemovePlayerDestroyedListener(Action<int, int> listener)
    {
        _machineDestroyed -= listener;
    }

    public void AddLocalPlayerDestroyedListener(Action listener)
    {
        _localPlayerDestroyed += listener;
    }

    public void RemoveLocalPlayerDestroyedListener(Action listener)
    {
        _localPlayerDestroyed -= listener;
    }

    public void NotifyLocalPlayerDestroyed()
    {
        if (_localPlayerDestroyed != null)
        {
            _localPlayerDestroyed();
        }
    }

    public void AddKillListener(Action<int, int> listener)
    {
        _machineDestroyed += listener;
    }

    public void RemoveKillListener(Action<int, int> listener)
    {
        _machineDestroyed -= listener;
    }

    public void AddPlayerKilledListener(Action<int, int> listener)
    {
        _machineDestroyed += listener;
    }

    public void RemovePlayerKilledListener(Action<int, int> listener)
    {
        _machineDestroyed -= listener;
    }

    public void AddTargetDestroyedListener(Action<int, int> listener)
    {
        _targetDestroyed += listener;
    }

    public void RemoveTargetDestroyedListener(Action<int, int> listener)
    {
        _targetDestroyed -= listener;
    }

    public void NotifyTargetDestroyed(int targetId, int otherId)
    {
        if (_targetDestroyed != null)
        {
            _targetDestroyed(targetId, otherId);
        }
    }

    public void AddTargetRemovedListener(Action<int> listener)
    {
        _targetRemoved += listener;
    }

    public void RemoveTargetRemovedListener(Action<int> listener)
    {
        _targetRemoved -= listener;
    }

    public void NotifyTargetRemoved(int targetId)
    {
        if (_targetRemoved != null)
        {
            _targetRemoved(targetId);
        }
    }

    public void AddListener(Action<int, int> listener)
    {
        _cubeDamaged += listener;
    }

    public void RemoveListener(Action<int, int> listener)
    {
        _cubeDamaged -= listener;
    }

    public void NotifyCubeDamaged(int shooterId, int targetId)
    {
        if (_cubeDamaged != null)
        {
            _cubeDamaged(shooterId, targetId);
        }
    }

    public void AddListener(Action<int, FasterList<InventoryItem>, bool> listener)
    {
        _cubesDestroyed += listener;
    }

    public void RemoveListener(Action<int, FasterList<InventoryItem>, bool> listener)
    {
        _cubesDestroyed -= listener;
    }

    public void NotifyCubesDestroyed(int machineId, FasterList<InventoryItem> items, bool machineDestroyed)
    {
        if (_cubesDestroyed != null)
        {
            _cubesDestroyed(machineId, items, machineDestroyed);
        }
    }

    public void AddTowerDamagedListener(Action<int, int, FasterList<InventoryItem>> listener)
    {
        _towerDamaged += listener;
    }

    public void RemoveTowerDamagedListener(Action<int, int, FasterList<InventoryItem>> listener)
    {
        _towerDamaged -= listener;
    }

    public void NotifyTowerDamaged(int shooterId, int towerId, FasterList<InventoryItem> items)
    {
        if (_towerDamaged != null)
        {
            _towerDamaged(shooterId, towerId, items);
        }
    }

    public void AddActiveFusionHitListener(Action<int, int, FasterList<InventoryItem>, bool> listener)
    {
        _activeFusionHit += listener;
    }

    public void RemoveActiveFusionHitListener(Action<int, int, FasterList<InventoryItem>, bool> listener)
    {
        _activeFusionHit -= listener;
    }

    public void NotifyActiveFusionHit(int attackerId, int attackedId, FasterList<InventoryItem> items, bool isFlaming)
    {
        if (_activeFusionHit != null)
        {
            _activeFusionHit(attackerId, attackedId, items, isFlaming);
        }
    }

    public void AddUpgradeHitListener(Action<int, FasterList<InventoryItem>, bool> listener)
    {
        _upgradeHit += listener;
    }

    public void RemoveUpgradeHitListener(Action<int, FasterList<InventoryItem>, bool> listener)
    {
        _upgradeHit -= listener;
    }

    public void NotifyUpgradeHit(int attackerId, FasterList<InventoryItem> items, bool isFlaming)
    {
        if (_upgradeHit != null)
        {
            _upgradeHit(attackerId, items, isFlaming);
        }
    }

    public void AddHitListener(Action listener)
    {
        _hit += listener;
    }

    public void RemoveHitListener(Action listener)
    {
        _hit -= listener;
    }

    public void NotifyHit()
    {
        if (_hit != null)
        {
            _hit();
        }
    }

    public void AddWorldConstructedListener(Action listener)
    {
        _worldConstructed += listener;
    }

    public void RemoveWorldConstructedListener(Action listener)
    {
        _worldConstructed -= listener;
    }

    public void NotifyWorldConstructed()
    {
        if (_worldConstructed != null)
        {
            _worldConstructed();
        }
    }

    public void AddGroupChangedListener(Action<int, FasterList<InventoryItem>, bool> listener)
    {
        _groupChanged += listener;
    }

    public void RemoveGroupChangedListener(Action<int, FasterList<InventoryItem>, bool> listener)
    {
        _groupChanged -= listener;
    }

    public void NotifyGroupChanged(int groupId, FasterList<InventoryItem> items, bool joined)
    {
        if (_groupChanged != null)
        {
            _groupChanged(groupId, items, joined);
        }
    }

    public void AddCubesDamagedListener(Action<int, int, FasterList<InventoryItem>, bool> listener)
    {
        _cubesDamaged += listener;
    }

    public void RemoveCubesDamagedListener(Action<int, int, FasterList<InventoryItem>, bool> listener)
    {
        _cubesDamaged -= listener;
    }

    public void NotifyCubesDamaged(int shooterId, int machineId, FasterList<InventoryItem> items, bool destroyed)
    {
        if (_cubesDamaged != null)
        {
            _cubesDamaged(shooterId, machineId, items, destroyed);
        }
    }

    public void AddLocalCubesDamagedListener(Action<int, FasterList<InventoryItem>, bool> listener)
    {
        _localCubesDamaged += listener;
    }

    public void RemoveLocalCubesDamagedListener(Action<int, FasterList<InventoryItem>, bool> listener)
    {
        _localCubesDamaged -= listener;
    }

    public void NotifyLocalCubesDamaged(int shooterId, FasterList<InventoryItem> items, bool destroyed)
    {
        if (_localCubesDamaged != null)
        {
            _localCubesDamaged(shooterId, items, destroyed);
        }
    }

    public void AddHealthDecreasedListener(Action<int, int, FasterList<InventoryItem>> listener)
    {
        _healthDecreased += listener;
    }

    public void RemoveHealthDecreasedListener(Action<int, int, FasterList<InventoryItem>> listener)
    {
        _healthDecreased -= listener;
    }

    public void NotifyHealthDecreased(int nodeId, int teamId, FasterList<InventoryItem> items)
    {
        if (_healthDecreased != null)
        {
            _healthDecreased(nodeId, teamId, items);
        }
    }

    public void AddItemsDestroyedListener(Action<int, FasterList<InventoryItem>, bool> listener)
    {
        _itemsDestroyed += listener;
    }

    public void RemoveItemsDestroyedListener(Action<int, FasterList<InventoryItem>, bool> listener)
    {
        _itemsDestroyed -= listener;
    }

    public void NotifyItemsDestroyed(int machineId, FasterList<InventoryItem> items, bool machineDestroyed)
    {
        if (_itemsDestroyed != null)
        {
            _itemsDestroyed(machineId, items, machineDestroyed);
        }
    }

    public void AddHealListener(Action<int, int> listener)
    {
        _heal += listener;
    }

    public void RemoveHealListener(Action<int, int> listener)
    {
        _heal -= listener;
    }

    public void NotifyHeal(int healerId, int targetId)
    {
        if (_heal != null)
        {
            _heal(healerId, targetId);
        }
    }
}
