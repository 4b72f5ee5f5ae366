using System.Collections.Generic;

internal sealed class PlacementRules
{
    private readonly Dictionary<TargetType, List<int>> _liveTargets = new Dictionary<TargetType, List<int>>();

    public void AddTarget(TargetType targetType, int id)
    {
        List<int> ids = GetList(targetType);
        if (ids.Contains(id) == false)
        {
            ids.Add(id);
        }
    }

    public void AddLiveTarget(TargetType targetType, int id)
    {
        AddTarget(targetType, id);
    }

    public void Remove(TargetType targetType, int id)
    {
        GetList(targetType).Remove(id);
    }

    public bool IsAlive(TargetType targetType, int id)
    {
        return GetList(targetType).Contains(id);
    }

    public bool IsLiveTarget(TargetType targetType, int id)
    {
        return IsAlive(targetType, id);
    }

    public bool IsMachineOfType(TargetType targetType, int id)
    {
        return IsAlive(targetType, id);
    }

    public bool HasActiveMap(TargetType targetType, int id)
    {
        return IsAlive(targetType, id);
    }

    public bool IsMachineValid(TargetType targetType, int id)
    {
        return IsAlive(targetType, id);
    }

    public bool TemplateCubes(TargetType targetType, int id)
    {
        return IsAlive(targetType, id);
    }

    public int GetCount(TargetType targetType)
    {
        return GetList(targetType).Count;
    }

    public IList<int> wmv(TargetType targetType)
    {
        return GetList(targetType).AsReadOnly();
    }

    private List<int> GetList(TargetType targetType)
    {
        List<int> ids;
        if (_liveTargets.TryGetValue(targetType, out ids) == false)
        {
            ids = new List<int>();
            _liveTargets[targetType] = ids;
        }
        return ids;
    }
}
