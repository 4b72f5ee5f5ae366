/*
 * Packs category and size into one int as category * 100000 + size and unpacks it again. For
 * example, category 3 and size 2 give 300002, which splits back into 3 and 2. This only
 * round-trips while sizes stay below 100000.
 */
using System;


public static class ItemDescriptorKey
{
    public static int GenerateKey(ItemCategory itemCategory, ItemSize itemSize)
    {
        return (int)itemCategory * 100000 + (int)itemSize;
    }
    
    public static int GenerateKey(this ItemDescriptor itemDescriptor)
    {
        return (int) itemDescriptor.itemCategory*100000 + (int) itemDescriptor.itemSize;
    }

    public static void GetItemInfoFromKey(int key, out int itemCategory, out int itemSize)
    {
        itemCategory = (int) Math.Truncate(key/100000f);
        itemSize = (int) key%100000;
    }

    public static void GetItemCategoryFromKey(int key, out int itemCategory)
    {
        itemCategory = (int) Math.Truncate(key / 100000f);
    }
}
