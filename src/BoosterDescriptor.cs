/*
 * Boosters pass category and size to the base unchanged and override activation.
 */
using UnityEngine;

public class BoosterDescriptor : ItemDescriptor
{
    public BoosterDescriptor(ItemCategory category, ItemSize size) : base(category, size)
    {

    }

    /// <summary>
    /// Constant false, whatever category or size was given.
    /// </summary>
    public override bool isActivable
    {
        get { return false; }
    }

}
