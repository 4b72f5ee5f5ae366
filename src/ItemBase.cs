using System;

/// <summary>
/// Base for items that can create, apply and compare their data and know their item type.
/// </summary>
abstract class ItemBase : NonWritableNodeBase
{
    Type itemType;

    public abstract object Create();

    public abstract void Apply(object data);

    public abstract bool IsSameAs(ItemBase other);

    protected ItemBase()
    {
    }

    public Type GetItemType()
    {
        return itemType;
    }

    public void SetItemType(Type value)
    {
        itemType = value;
    }
}
