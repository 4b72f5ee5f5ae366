/*
 * Base for item descriptors that count as equal when category and size match, whatever the
 * subclass. The == operator holds the comparison, and Equals(object), the IEquatable member and
 * the IEqualityComparer members all route to it. GetHashCode uses the ItemDescriptorKey packing of
 * the same two fields, so equal descriptors always hash alike in dictionaries and sets.
 */
using System;
using System.Collections.Generic;

public abstract class ItemDescriptor : IEquatable<ItemDescriptor>, IEqualityComparer<ItemDescriptor>
{
    public abstract bool isActivable { get; }

	public ItemDescriptor(ItemCategory category, ItemSize size)
	{
		itemCategory_ = category;
		itemSize_ = size;
	}

	bool IEquatable<ItemDescriptor>.Equals(ItemDescriptor other)
	{
		return Equals(other);
	}
	ItemCategory itemCategory_;
	public ItemCategory itemCategory 
	{
		get { return itemCategory_; }
		set { itemCategory_ = value; }
	}
	
	ItemSize itemSize_;
	public ItemSize itemSize 
	{
		get { return itemSize_; }
		set { itemSize_ = value; }
	}
	
	public bool Equals(ItemDescriptor a, ItemDescriptor b)
	{
		return a.Equals(b);
	}
	
	public int GetHashCode(ItemDescriptor a)
	{
		return a.GetHashCode();
	}
	
	public override bool Equals(object aOtherObj)
	{
		return this == aOtherObj as ItemDescriptor;
	}
	
	public override int GetHashCode()
	{
		return ItemDescriptorKey.GenerateKey(this);
	}
	
	public static bool operator == (ItemDescriptor left, ItemDescriptor right)
	{
		// The reference check covers two nulls and the same instance; the object casts below keep
		// the null test from recursing into this operator.
		if (ReferenceEquals(left, right)) return true;
		
		if ((object) left == null || (object) right == null) return false;
		
		return left.itemCategory == right.itemCategory && left.itemSize == right.itemSize;
	}
	
	public static bool operator != (ItemDescriptor left, ItemDescriptor right)
	{
		return !(left == right);
	}
}
