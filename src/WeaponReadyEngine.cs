using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.Ticker;
using UnityEngine;

sealed class WeaponReadyEngine : SingleNodeEngine<NextWeaponToFireNode>, IWaitForFrameworkDestruction, ITickable
{
    public WeaponReadyEngine(WeaponReadyObserver weaponReadyObserver, ItemUnequippedObservable itemUnequippedObservable, ItemObserver itemObserver)
    {
        _weaponReadyObserver = weaponReadyObserver;
        _itemUnequippedObservable = itemUnequippedObservable;
        _itemObserver = itemObserver;

        _weaponReadyObserver.AddAction(OnWeaponReady);
        _itemUnequippedObservable.AddAction(OnItemDisabled);
        _itemObserver.AddAction(OnItemEnabled);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        _weaponReadyObserver.RemoveAction(OnWeaponReady);
        _itemUnequippedObservable.RemoveAction(OnItemDisabled);
        _itemObserver.RemoveAction(OnItemEnabled);
    }

    protected override void Add(NextWeaponToFireNode node)
    {
        _weapons[node.ID] = node;
    }

    protected override void Remove(NextWeaponToFireNode node)
    {
        _weapons.Remove(node.ID);
    }

    public void Tick(float deltaSec)
    {
        float now = Time.time;

        foreach (NextWeaponToFireNode weapon in _weapons.Values)
        {
            IShootingComponent shooting = weapon.shootingComponent;
            if (!shooting.justFired)
            {
                continue;
            }

            bool disabled = _disabledItems.Contains(weapon.itemDescriptorComponent.itemDescriptor);
            if (disabled || now > shooting.lastFireTime)
            {
                shooting.justFired = false;
            }
        }
    }

    void OnWeaponReady(ref int machineId)
    {
        foreach (NextWeaponToFireNode weapon in _weapons.Values)
        {
            if (weapon.ownerComponent.machineId == machineId)
            {
                weapon.shootingComponent.justFired = false;
            }
        }
    }

    void OnItemDisabled(ref ItemDescriptor itemDescriptor)
    {
        _disabledItems.Add(itemDescriptor);
    }

    void OnItemEnabled(ref ItemDescriptor itemDescriptor)
    {
        _disabledItems.Remove(itemDescriptor);
    }

    readonly WeaponReadyObserver _weaponReadyObserver;
    readonly ItemUnequippedObservable _itemUnequippedObservable;
    readonly ItemObserver _itemObserver;
    readonly Dictionary<int, NextWeaponToFireNode> _weapons = new Dictionary<int, NextWeaponToFireNode>();
    readonly HashSet<ItemDescriptor> _disabledItems = new HashSet<ItemDescriptor>();
}
