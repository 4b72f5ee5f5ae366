/*
 * Builds a two-level lookup from item category and size to a HUD sprite name when Svelto signals
 * framework initialization. GetSprite answers queries given an enum pair, raw ints, a descriptor
 * or a packed ItemDescriptorKey value, and every form funnels into the enum overload. CubeList
 * must be injected before OnFrameworkInitialized runs.
 */
using System.Collections.Generic;
using Svelto.Context;

/// <summary>
/// This class provides a mapping between ItemCategory|ItemSize and sprite names.
/// It fetches all available attachments from the injected cube list once the framework has been initialized.
/// </summary>
public sealed class ItemDescriptorSpriteUtility : IWaitForFrameworkInitialization
{
    private ICubeList _cubeList;

    private readonly Dictionary<ItemCategory, Dictionary<ItemSize, string>> _spriteIDs = new Dictionary<ItemCategory, Dictionary<ItemSize, string>>();

    [Svelto.IoC.Inject]
    internal ICubeList CubeList 
    { 
        private get { return _cubeList; } 
        set { _cubeList = value; } 
    }

    public void OnFrameworkInitialized()
    {
        InitializeSpriteDesciptors();
    }

    public string GetSprite(ItemCategory category, ItemSize size)
    {
        string spriteID = string.Empty;
        // Indexing the outer dictionary throws KeyNotFoundException for a category with no
        // activable item. A missing size makes TryGetValue write null into spriteID, so the
        // string.Empty default is never what gets returned.
        _spriteIDs[category].TryGetValue(size, out spriteID);
        return spriteID;
    }

    public string GetSprite(int category, int size)
    {
        return GetSprite((ItemCategory)category, (ItemSize)size);
    }

    public string GetSprite(ItemDescriptor desc)
    {
        return GetSprite(desc.itemCategory, desc.itemSize);
    }

    /// <summary>
    /// Unpacks the key with ItemDescriptorKey, so 300002 looks up category 3, size 2.
    /// </summary>
    public string GetSprite(int key)
    { 
        int category;
        int size;
        ItemDescriptorKey.GetItemInfoFromKey(key, out category, out size);
        return GetSprite(category, size); 
    }

    void InitializeSpriteDesciptors()
    {
        foreach (var cubeTypeID in CubeList.cubeKeys)
        {
            var cubeData = CubeList.CubeTypeDataOf((CubeTypeID)cubeTypeID.ID);
            ItemDescriptor attachementDesc = cubeData.cubeData.itemDescriptor;
			
            // Only cubes with an activable descriptor get a sprite; the first cube seen for a
            // category and size wins, and later duplicates are ignored.
            if (attachementDesc == null || attachementDesc.isActivable == false) continue;

            var itemCategory = attachementDesc.itemCategory;
            var itemSize = attachementDesc.itemSize;

            if (!_spriteIDs.ContainsKey(itemCategory))
            {
                _spriteIDs.Add(itemCategory, new Dictionary<ItemSize, string>());
            }
            
            if (!_spriteIDs[itemCategory].ContainsKey(itemSize))
            {
                _spriteIDs[itemCategory].Add(itemSize, cubeData.spriteName);
            }
        }
        // Laser cannon sprites are overwritten after the scan, whatever the cube data held. The
        // outer lookup needs the loop to have added a LaserCannon entry, or this line throws.
        _spriteIDs[ItemCategory.LaserCannon][ItemSize.Tiny] = global::StringResolver.ResolveString(1518595065 /* SpriteGun_XS */);
        _spriteIDs[ItemCategory.LaserCannon][ItemSize.Small] = global::StringResolver.ResolveString(1518595030 /* SpriteGun_S */);
        _spriteIDs[ItemCategory.LaserCannon][ItemSize.Medium] = global::StringResolver.ResolveString(1518595020 /* SpriteGun_M */);
        _spriteIDs[ItemCategory.LaserCannon][ItemSize.Large] = global::StringResolver.ResolveString(1518595003 /* SpriteGun_L */);
        _spriteIDs[ItemCategory.LaserCannon][ItemSize.Huge] = global::StringResolver.ResolveString(1518594961 /* SpriteGun_XL */);
         _spriteIDs[ItemCategory.LaserCannon][ItemSize.Mega] = global::StringResolver.ResolveString(1518594958 /* gunSprite_XXL */);
    }
}
