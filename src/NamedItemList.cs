/*
 * Pairs a name with a list of Friend items.
 */
using System.Collections.Generic;

internal struct NamedItemList
{
    public readonly IList<Friend> items;

    public readonly string name;

    public NamedItemList(string name, IList<Friend> items)
    {
        this.name = name;
        this.items = items;
    }
}
