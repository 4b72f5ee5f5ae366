/*
 * Describes weapon items by category and size, always reporting them activable.
 */
using UnityEngine;

public class WeaponDescriptor:ItemDescriptor
{
	public WeaponDescriptor(ItemCategory category, ItemSize size) 
	: base(category, size)
	{
	}

	public override bool isActivable
	{
		get { return true; }
	}
}
