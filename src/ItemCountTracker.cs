/*
 * Counts activable machine parts per category-and-size key and derives how many categories are in
 * use, to enforce a per-machine category limit. After framework initialization it zeroes a counter
 * for every ItemCategory × ItemSize pair. It then subscribes to the repository's cube added and
 * removed events and replays the current items as additions. Each change updates a counter and the
 * set of active items, then recounts active categories from scratch. GetActiveCategories reads the
 * item set, while the limit checks read the cached category count.
 */
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using System;
using System.Collections.Generic;

internal sealed class ItemCountTracker : Svelto.Context.IWaitForFrameworkInitialization
{
    /// <summary>
    /// Number of categories with at least one nonzero counter; CountActiveCategories recomputes it
    /// after every counted change.
    /// </summary>
    int activeCategoryCount;

    BadgeEventSource _itemRepository;
    ICubeList _cubeList;

    /// <summary>
    /// Keyed by ItemDescriptorKey.GenerateKey. The counters must be seeded first, because
    /// incrementing through the indexer throws KeyNotFoundException on a missing key.
    /// </summary>
    Dictionary<int, uint> itemDescriptorActive = new Dictionary<int, uint>();
    /// <summary>
    /// The active item objects, used only to list categories. Being a HashSet, it holds each item
    /// object once.
    /// </summary>
    HashSet<InventoryItem> itemDescriptorActive2 = new HashSet<InventoryItem>();

    public ItemCountTracker()
    {
    }

    [Svelto.IoC.Inject]
    public BadgeEventSource ItemRepository
    {
        private get
        {
            return _itemRepository;
        }
        set
        {
            _itemRepository = value;
        }
    }

    [Svelto.IoC.Inject]
    public ICubeList CubeList
    {
        private get
        {
            return _cubeList;
        }
        set
        {
            _cubeList = value;
        }
    }

    public FasterList<ItemCategory> GetActiveCategories()
    {
        FasterList<ItemCategory> categories = new FasterList<ItemCategory>();

        foreach (InventoryItem item in itemDescriptorActive2)
        {
            ItemCategory category = item.GetPartCubeData().itemDescriptor.itemCategory;
            // Contains is a linear scan that keeps each category once in the returned list.
            if (!categories.Contains(category))
            {
                categories.Add(category);
            }
        }

        return categories;
    }

    public uint GetItemCount(ItemDescriptor desc)
    {
        // Throws KeyNotFoundException if the key was never seeded, for example before
        // OnFrameworkInitialized has run.
        return itemDescriptorActive[ItemDescriptorKey.GenerateKey(desc)];
    }

    /// <summary>
    /// A part whose category is already active is always allowed. With a limit of 2 and two active
    /// categories, a part from a third category returns true, while a part from either active one
    /// returns false.
    /// </summary>
    public bool IsAtCategoryLimit(ItemDescriptor descriptor)
    {
        // If player exceeds the number of active categories then we don't allow it
        if (activeCategoryCount >= Services.WeaponOrder.MAX_WEAPON_CATEGORY_PER_MACHINE &&
            !IsCategoryActive(descriptor.itemCategory))
        {
            return true;
        }
        return false;
    }

    public bool IsOverCategoryLimit()
    {
        // Strictly greater: exactly reaching the limit is allowed, and only a machine holding more
        // categories counts as over it.
        return activeCategoryCount > Services.WeaponOrder.MAX_WEAPON_CATEGORY_PER_MACHINE;
    }

    void OnMachinePartAdded(Byte3 block, PlacedObject placedObject)
    {
        // The block position is ignored; the owning inventory item is counted the same way as
        // during the initial replay.
        OnMachinePartAdded(placedObject.GetOwner());
    }

    void OnMachinePartAdded(InventoryItem item)
    {
        ItemDescriptor partData = item.GetPartCubeData().itemDescriptor;
        // Parts without a descriptor, or parts that are not activable, are not counted and do not
        // trigger a recount.
        if (partData != null && partData.isActivable)
        {
            itemDescriptorActive[ItemDescriptorKey.GenerateKey(partData)]++;
            itemDescriptorActive2.Add(item);

            CountActiveCategories();
        }
    }

    void OnMachinePartRemoved(Byte3 block, PlacedObject placedObject)
    {
        // Mirrors the add path for the owner of the removed placed object, decrementing the same
        // key and dropping the item from the set.
        var partData = placedObject.GetOwner().GetPartCubeData().itemDescriptor;
        if (partData != null && partData.isActivable)
        {
            itemDescriptorActive[ItemDescriptorKey.GenerateKey(partData)]--;
            itemDescriptorActive2.Remove(placedObject.GetOwner());

            CountActiveCategories();
        }
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        Array itemDescriptorSizeValues = Enum.GetValues(typeof(ItemSize));
        Array itemDescriptorTypes = Enum.GetValues(typeof(ItemCategory));
        foreach (ItemCategory type in itemDescriptorTypes)
        {
            foreach (ItemSize size in itemDescriptorSizeValues)
            {
                // Every category and size pair starts at zero, so later lookups by
                // IsCategoryActive and GetItemCount always find a key.
                itemDescriptorActive[ItemDescriptorKey.GenerateKey(type, size)] = 0;
            }
        }

        // The counters are seeded before the listeners are attached, and both happen before
        // existing items are replayed.
        ItemRepository.AddCubeAddedListener(new Action<Byte3, PlacedObject>(OnMachinePartAdded));
        ItemRepository.AddCubeRemovedListener(new Action<Byte3, PlacedObject>(OnMachinePartRemoved));

        UpdateMachinePartActiveWeapons();
    }

    private void UpdateMachinePartActiveWeapons()
    {
        ICollection<InventoryItem> items = ItemRepository.GetPlayers();
        var enumerator = items.GetEnumerator();
        while (enumerator.MoveNext())
        {
            InventoryItem item = enumerator.Current;
            OnMachinePartAdded(item);
        }
    }

    private void CountActiveCategories()
    {
        activeCategoryCount = 0;
        // Counts from zero over every category rather than adjusting by one, so the cached value
        // always matches the counters.
        foreach (ItemCategory type in Enum.GetValues(typeof(ItemCategory)))
        {
            if (IsCategoryActive(type))
            {
                activeCategoryCount++;
            }
        }
    }

    private bool IsCategoryActive(ItemCategory category)
    {
        foreach (ItemSize size in Enum.GetValues(typeof(ItemSize)))
        {
            // A category is active as soon as any one of its sizes has a nonzero count.
            if (itemDescriptorActive[ItemDescriptorKey.GenerateKey(category, size)] > 0)
            {
                return true;
            }
        }
        return false;
    }
}
