using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;

sealed class ModuleSelectionEngine : INodesEngine, IWaitForFrameworkDestruction, ComponentBase2
{
    static readonly CharacterInputAxis[] SlotAxes =
    {
        CharacterInputAxis.SELECT_LOADOUT_SLOT_1,
        CharacterInputAxis.SELECT_LOADOUT_SLOT_2,
        CharacterInputAxis.SELECT_LOADOUT_SLOT_3,
        CharacterInputAxis.SELECT_LOADOUT_SLOT_4,
        CharacterInputAxis.SELECT_LOADOUT_SLOT_5
    };

    public ModuleSelectionEngine(ItemUnequippedObservable itemUnequippedObservable, ItemObserver itemObserver, ModuleSelectedObservable moduleSelectedObservable)
    {
        _itemUnequippedObservable = itemUnequippedObservable;
        _itemObserver = itemObserver;
        _moduleSelectedObservable = moduleSelectedObservable;

        _itemUnequippedObservable.AddAction(OnItemDisabled);
        _itemObserver.AddAction(OnItemEnabled);
    }

    [Inject]
    internal ItemEventHub ItemEvents { private get; set; }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        _itemUnequippedObservable.RemoveAction(OnItemDisabled);
        _itemObserver.RemoveAction(OnItemEnabled);
    }

    public System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(WeaponSwitchNode), typeof(WeaponOwnerNode2) };
    }

    public void Add(INode node)
    {
        ItemDescriptor itemDescriptor;
        if (IsLocalItem(node, out itemDescriptor) && !_slots.Contains(itemDescriptor))
        {
            _slots.Add(itemDescriptor);
            WeaponSwitchNode weaponNode = node as WeaponSwitchNode;
            if (weaponNode != null && _selectedWeapon == null)
            {
                _machineId = weaponNode.weaponOwnerComponent.machineId;
                SelectWeapon(itemDescriptor);
            }
        }
    }

    public void Remove(INode node)
    {
        ItemDescriptor itemDescriptor;
        if (IsLocalItem(node, out itemDescriptor))
        {
            _slots.Remove(itemDescriptor);
        }
    }

    public void HandleCharacterInput(InputCharacterData data)
    {
        for (int slot = 0; slot < SlotAxes.Length; slot++)
        {
            bool pressed = data[SlotAxes[slot]] > 0f;
            bool wasPressed = (_pressedSlots & (1 << slot)) != 0;

            if (pressed && !wasPressed)
            {
                _pressedSlots |= 1 << slot;
                SelectSlot(slot);
            }
            else if (!pressed && wasPressed)
            {
                _pressedSlots &= ~(1 << slot);
            }
        }
    }

    void SelectSlot(int slot)
    {
        if (slot >= _slots.Count)
        {
            return;
        }

        ItemDescriptor itemDescriptor = _slots[slot];
        if (itemDescriptor is ModuleDescriptor && !_disabledItems.Contains(itemDescriptor))
        {
            ItemCategory category = itemDescriptor.itemCategory;
            _moduleSelectedObservable.Dispatch(ref category);
        }
        else if (itemDescriptor is WeaponDescriptor && !itemDescriptor.Equals(_selectedWeapon))
        {
            SelectWeapon(itemDescriptor);
        }
    }

    void SelectWeapon(ItemDescriptor itemDescriptor)
    {
        _selectedWeapon = itemDescriptor;
        ItemEvents.RaiseItemHandler(_machineId, itemDescriptor);
    }

    static bool IsLocalItem(INode node, out ItemDescriptor itemDescriptor)
    {
        WeaponSwitchNode weaponNode = node as WeaponSwitchNode;
        if (weaponNode != null)
        {
            itemDescriptor = weaponNode.itemDescriptorComponent.itemDescriptor;
            return weaponNode.weaponOwnerComponent.weaponOwnedByMe;
        }

        WeaponOwnerNode2 moduleNode = (WeaponOwnerNode2)node;
        itemDescriptor = moduleNode.itemDescriptor.itemDescriptor;
        return moduleNode.weaponOwner.weaponOwnedByMe;
    }

    void OnItemDisabled(ref ItemDescriptor itemDescriptor)
    {
        _disabledItems.Add(itemDescriptor);
    }

    void OnItemEnabled(ref ItemDescriptor itemDescriptor)
    {
        _disabledItems.Remove(itemDescriptor);
    }

    readonly ItemUnequippedObservable _itemUnequippedObservable;
    readonly ItemObserver _itemObserver;
    readonly ModuleSelectedObservable _moduleSelectedObservable;
    readonly List<ItemDescriptor> _slots = new List<ItemDescriptor>();
    readonly HashSet<ItemDescriptor> _disabledItems = new HashSet<ItemDescriptor>();
    int _pressedSlots;
    int _machineId;
    ItemDescriptor _selectedWeapon;
}
