/*
 * Records parent and child links between integer ids per TargetType in three dictionaries: the
 * current parent of each child, the children of each parent, and a history of the last parent ever
 * linked to each child, which Unlink never clears. GetParent prefers the current link and falls
 * back to the history, so a child can still be resolved after its parent was unlinked. A separate
 * table of values by id is kept per type, independently of the links. The static helpers compute
 * binary heap indices.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps, per target type, the parent of each child id, the children of each parent id
/// and a value per id.
/// </summary>
sealed class ParentChildIndex
{
    Dictionary<TargetType, Dictionary<int, int>> parentByChild =
            new Dictionary<TargetType, Dictionary<int, int>>(new TargetTypeComparer());
    Dictionary<TargetType, Dictionary<int, List<int>>> childrenByParent =
            new Dictionary<TargetType, Dictionary<int, List<int>>>(new TargetTypeComparer());
    Dictionary<TargetType, Dictionary<int, int>> valuesById =
            new Dictionary<TargetType, Dictionary<int, int>>(new TargetTypeComparer());
    Dictionary<TargetType, Dictionary<int, int>> everLinkedParentByChild =
            new Dictionary<TargetType, Dictionary<int, int>>(new TargetTypeComparer());

    public void Link(TargetType targetType, int parentId, int childId)
    {
        Dictionary<int, int> parents;
        // The presence of the type in parentByChild stands for all three link tables, because they
        // are only ever created together here.
        if (parentByChild.TryGetValue(targetType, out parents) == false)
        {
            parents = new Dictionary<int, int>();
            parentByChild[targetType] = parents;
            childrenByParent[targetType] = new Dictionary<int, List<int>>();
            everLinkedParentByChild[targetType] = new Dictionary<int, int>();
        }

        var children = childrenByParent[targetType];
        parents[childId] = parentId;
        // This entry is overwritten on each relink and never removed, so it remembers the latest
        // parent even after Unlink.
        everLinkedParentByChild[targetType][childId] = parentId;

        if (children.ContainsKey(parentId) == false)
        {
            children.Add(parentId, new List<int>());
        }

        // Linking the same pair twice adds the child to the list twice. Relinking a child to a new
        // parent leaves it in the old parent's list as well.
        children[parentId].Add(childId);
    }

    public void Unlink(TargetType targetType, int parentId)
    {
        var children = childrenByParent[targetType];
        var parents = parentByChild[targetType];

        foreach (var childId in children[parentId])
        {
            int currentParentId;
            // Only children whose current parent is this one lose their entry, so a child relinked
            // elsewhere keeps its newer link. For example, after linking 1→5 and then 2→5,
            // unlinking 1 leaves the parent of 5 as 2.
            if (parents.TryGetValue(childId, out currentParentId) && currentParentId == parentId)
            {
                parents.Remove(childId);
            }
        }

        children.Remove(parentId);
    }

    public bool HasParent(TargetType targetType, int childId)
    {
        Dictionary<int, int> parents;
        if (parentByChild.TryGetValue(targetType, out parents))
        {
            return parents.ContainsKey(childId);
        }

        return false;
    }

    public IList<int> GetChildren(TargetType targetType, int parentId)
    {
        // Returns a read-only view over the live list, so later Link calls show through it. It
        // throws if the type or the parent is unknown.
        return childrenByParent[targetType][parentId].AsReadOnly();
    }

    public int GetParent(TargetType targetType, int childId)
    {
        // Logs an error when the child is in neither table, and the fallback indexer then throws
        // KeyNotFoundException. An unknown type throws before anything is logged.
        if (parentByChild[targetType].ContainsKey(childId) == false && everLinkedParentByChild[targetType].ContainsKey(childId) == false)
        {
            RemoteLogger.LogErrorCached(StringResolver.ResolveString(1518555515), childId.ToString(), StackTraceUtility.ExtractStackTrace(), null);
        }

        int parentId;
        // After Unlink(1) for a child 5 that was linked only to 1, this returns 1 from the history
        // table.
        return parentByChild[targetType].TryGetValue(childId, out parentId) ? parentId : everLinkedParentByChild[targetType][childId];
    }

    public void SetValue(TargetType targetType, int id, int value)
    {
        Dictionary<int, int> values;
        if (valuesById.TryGetValue(targetType, out values) == false)
        {
            values = new Dictionary<int, int>();
            valuesById[targetType] = values;
        }

        values[id] = value;
    }

    public int GetValue(TargetType targetType, int id)
    {
        return valuesById[targetType][id];
    }

    public int CountValues(TargetType targetType)
    {
        Dictionary<int, int> values;
        if (valuesById.TryGetValue(targetType, out values))
        {
            return values.Count;
        }

        return 0;
    }

    public static int LeftChild(int index)
    {
        // Uses one-based heap numbering: index 3 has children 6 and 7, and index 0 would be its
        // own left child.
        return index * 2;
    }

    public static int RightChild(int index)
    {
        return index * 2 + 1;
    }

    public static bool IsLeftChildOf(int parentIndex, int childIndex)
    {
        // True only for the left slot, so IsLeftChildOf(3, 6) is true and IsLeftChildOf(3, 7) is
        // false.
        return childIndex == LeftChild(parentIndex);
    }
}
