using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal class PlayerRosterService : IDependencyInjectable
{
    private readonly Dictionary<string, MachineData> _records = new Dictionary<string, MachineData>(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, int> _ids = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    public bool IsLoaded { get; private set; }

    public virtual void OnDependenciesInjected()
    {
        RequestFactory.Create<ILootService>().SetAnswer(new ServiceAnswer<ReadOnlyDictionary<string, MachineData>>(OnMachinesLoaded, ErrorWindow.ShowServiceErrorWindow)).Execute();
    }

    private void OnMachinesLoaded(ReadOnlyDictionary<string, MachineData> machines)
    {
        OnRecordsLoaded(new Dictionary<string, MachineData>(machines));
    }

    public bool TryAddRecord(MachineData record, string playerName)
    {
        if (_records.ContainsKey(playerName))
        {
            return false;
        }
        _records.Add(playerName, record);
        _ids.Add(playerName, (int)record.userId);
        return true;
    }

    public List<MachineData> GetAllMachineData()
    {
        return new List<MachineData>(_records.Values);
    }

    public Dictionary<string, MachineData> GetRecordsByName()
    {
        return _records;
    }

    public HashSet<int> GetDistinctIds()
    {
        return new HashSet<int>(_ids.Values);
    }

    public uint GetLocalUserId()
    {
        int id;
        string localName = Authentication.User.Instance().Username;
        if (localName == null || _ids.TryGetValue(localName, out id) == false)
        {
            throw new KeyNotFoundException(localName);
        }
        return (uint)id;
    }

    public string GetPlayerName(string rawName)
    {
        return rawName != null ? rawName.Trim() : string.Empty;
    }

    protected void OnRecordsLoaded(Dictionary<string, MachineData> records)
    {
        _records.Clear();
        _ids.Clear();
        foreach (KeyValuePair<string, MachineData> record in records)
        {
            TryAddRecord(record.Value, record.Key);
        }
        IsLoaded = true;
    }
}
