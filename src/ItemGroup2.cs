/*
 * Holds a named group of auj members keyed by memberUserName, stored in an array that is resized,
 * filtered or sorted on each change. The parameterless constructor makes a non-custom group with
 * no id and a null array. The two-argument constructor makes a custom group with an empty array.
 * Clone copies custom groups member by member and returns the same instance for non-custom ones.
 */
using System;
using System.Linq;

internal sealed class ItemGroup2 : ICloneable
{
    readonly string id;
    string name;
    auj[] items;
    bool isCustom;

    public ItemGroup2()
    {
        isCustom = false;
    }

    public ItemGroup2(string groupId, string groupName)
    {
        id = groupId;
        name = groupName;
        items = new auj[0];
        isCustom = true;
    }

    public string GetId()
    {
        return id;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public auj[] GetItems()
    {
        return items;
    }

    public bool IsCustom()
    {
        return isCustom;
    }

    public int CountItems()
    {
        return GetItems() != null ? GetItems().Count() : 0;
    }

    public void AddItem(auj item)
    {
        // Names stay unique: a repeated name is not added, but the array is sorted either way.
        if (!GetItems().Any(member => member.memberUserName == item.memberUserName))
        {
            Array.Resize(ref items, GetItems().Length + 1);
            GetItems()[GetItems().Length - 1] = item;
        }

        Array.Sort(GetItems());
    }

    public void RemoveItem(string memberName)
    {
        auj[] remaining;
        if (GetItems().Any(member => member.memberUserName == memberName))
        {
            // Relies on the unique names AddItem keeps. Example: removing b from [a, b, c] copies
            // a and c into a new two-slot array.
            remaining = new auj[GetItems().Length - 1];
            int i = 0;
            foreach (auj member in GetItems())
                if (member.memberUserName != memberName)
                {
                    remaining[i] = member;
                    i++;
                }
            items = remaining;
        }
    }

    public void ReplaceItem(string memberName, auj.auk status)
    {
        string targetName = memberName;
        if (!GetItems().Any(member => member.memberUserName == targetName))
            throw new Exception(StringResolver.ResolveString(1518556002));

        auj existing = GetItems().First(member => member.memberUserName == targetName);
        // The member is rebuilt with the same name and the new status at its current index; the
        // array is not re-sorted.
        GetItems()[Array.IndexOf(GetItems(), existing)] = new auj(targetName, status);
    }

    public object Clone()
    {
        if (IsCustom())
        {
            ItemGroup2 copy = new ItemGroup2(GetId(), GetName());
            if (GetItems() != null)
            {
                foreach (auj member in GetItems())
                {
                    // Going through AddItem applies the name check and the sorting again on the
                    // copy.
                    copy.AddItem(new auj(member.memberUserName, member.ryc));
                }
            }
            return copy;
        }

        return this;
    }

    public auj FindItem(string memberName)
    {
        if (items == null || items.Length == 0)
            throw new Exception(StringResolver.ResolveString(1518555980));

        // First throws when no member has that name; the emptiness check above runs before it.
        return GetItems().First(member => member.memberUserName == memberName);
    }

    public bool ContainsItem(string memberName)
    {
        return GetItems().Any(member => member.memberUserName == memberName);
    }

    public bool IsLocalPlayerGroup()
    {
        // Non-custom groups always count as local. Custom ones compare the group name with the
        // local username, ignoring case.
        return !IsCustom() || name.Equals(PlatoonController.GetLocalUsername(), StringComparison.CurrentCultureIgnoreCase);
    }

    public string[] GetOtherNames()
    {
        auj[] members = GetItems();
        return members.Where(IsNotLocalPlayer).Select(member => member.memberUserName).ToArray();
    }

    static bool IsNotLocalPlayer(auj member)
    {
        // Unlike IsLocalPlayerGroup, this comparison is case-sensitive.
        return member.memberUserName != PlatoonController.GetLocalUsername();
    }

    public int CountInvited()
    {
        // Counts members whose ryc is anything other than auj.auk.Invited.
        int count = items.Where(member => member.ryc != auj.auk.Invited).Count();
        return count;
    }
}
