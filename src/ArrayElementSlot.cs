/*
 * Wraps one element of a System.Array as a slot that can be read and written. Create reads the
 * element at the stored index and Apply writes to it, both through Array.GetValue/SetValue with a
 * long index. CopyFrom and Clone carry over the array reference, the index, the item type and the
 * declared type, so every copy points at the same array instance.
 */
using System;

internal sealed class ArrayElementSlot : ItemBase
{
    private Array _array;
    private long _index;

    public Array GetArray()
    {
        return _array;
    }

    public void SetArray(Array array)
    {
        _array = array;
    }

    public long GetIndex()
    {
        return _index;
    }

    public void SetIndex(long index)
    {
        _index = index;
    }

    public override object Create()
    {
        return _array.GetValue(_index);
    }

    public override void Apply(object value)
    {
        _array.SetValue(value, _index);
    }

    public override DataType GetKind()
    {
        return DataType.ArrayElement;
    }

    /// <summary>
    /// Copies only from another ArrayElementSlot. Any other kind throws
    /// ArgumentOutOfRangeException, but only after the declared type has already been overwritten.
    /// </summary>
    public override CopyableBase CopyFrom(CopyableBase source)
    {
        SetDeclaredType(source.GetDeclaredType());
        DataType kind = source.GetKind();
        if (kind == DataType.ArrayElement)
        {
            ArrayElementSlot other = (ArrayElementSlot)source;
            SetArray(other.GetArray());
            SetIndex(other.GetIndex());
            SetItemType(other.GetItemType());
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    public override CopyableBase Clone()
    {
        ArrayElementSlot copy = new ArrayElementSlot();
        copy.SetArray(_array);
        copy.SetIndex(_index);
        copy.SetItemType(GetItemType());
        copy.SetDeclaredType(GetDeclaredType());
        return copy;
    }

    /// <summary>
    /// Two slots match only when their indexes are equal and both reference the same array
    /// instance. The cast throws if other is not an ArrayElementSlot.
    /// </summary>
    public override bool IsSameAs(ItemBase other)
    {
        ArrayElementSlot slot = (ArrayElementSlot)other;
        if (GetIndex() == slot.GetIndex())
        {
            return (object)GetArray() == (object)slot.GetArray();
        }
        return false;
    }
}
