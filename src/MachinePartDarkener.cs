using System;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class MachinePartDarkener : MonoBehaviour
{
    public Action OnMachinePartDarkenerDestroyed = delegate { };

    private float _repairDuration;
    private float _repairTime;
    private InventoryItem _part;
    private DamageNumbers _rebatcher;
    private bool _animationStarted;
    private bool _repaired;

    public void Initialize(float repairDuration, InventoryItem part)
    {
        Initialize(repairDuration, part, null);
    }

    public void Initialize(float repairDuration, InventoryItem part, DamageNumbers rebatcher)
    {
        _repairDuration = repairDuration;
        _part = part;
        _rebatcher = rebatcher;
    }

    public bool HasAnimationStarted()
    {
        return _animationStarted;
    }

    public void PlayRepairAnimation()
    {
        _animationStarted = true;
        _repairTime = 0f;
    }

    public void InstantRepair()
    {
        if (_repaired)
        {
            return;
        }
        _repaired = true;
        _part.health = _part.maxHealth;
        if (_rebatcher != null)
        {
            FasterList<InventoryItem> cubes = new FasterList<InventoryItem>();
            cubes.Add(_part);
            _rebatcher.RebatchCubes(cubes);
        }
        Destroy(this);
    }

    private void Update()
    {
        if (!_animationStarted || _repaired)
        {
            return;
        }
        _repairTime += Time.deltaTime;
        if (_repairTime >= _repairDuration)
        {
            InstantRepair();
        }
    }

    private void OnDestroy()
    {
        OnMachinePartDarkenerDestroyed();
    }
}
