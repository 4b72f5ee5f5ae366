using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class CubeList : ICubeList, IDependencyInjectable
{
    private const string CloneSuffix = "(Clone)";

    private readonly Dictionary<CubeTypeID, CubeEntry> _entries = new Dictionary<CubeTypeID, CubeEntry>();
    private readonly List<CubeTypeID> _cubeKeys = new List<CubeTypeID>();

    private sealed class CubeEntry
    {
        public CubeTypeData data;
        public int health;
        public int shields;
        public bool indestructible;
    }

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        if (ServiceRequestFactory == null)
        {
            return;
        }
        CubeRarityRequest2 request = ServiceRequestFactory.Create<CubeRarityRequest2>();
        request.SetAnswer(new ServiceAnswer<ReadOnlyDictionary<CubeTypeID, CubeDefinition>>(OnCubeDefinitionsLoaded));
        request.Execute();
    }

    public List<CubeTypeID> cubeKeys
    {
        get { return _cubeKeys; }
    }

    public void SetCubeStats(CubeTypeID cubeId, int health, int shields, bool indestructible)
    {
        CubeEntry entry = GetOrAddEntry(cubeId);
        entry.health = health;
        entry.shields = shields;
        entry.indestructible = indestructible;
    }

    public CubeTypeData CubeTypeDataOf(CubeTypeID cubeId)
    {
        CubeEntry entry;
        return _entries.TryGetValue(cubeId, out entry) ? entry.data : null;
    }

    public CubeTypeID GetCubeType(GameObject cube)
    {
        string cubeName = cube.name;
        if (cubeName.EndsWith(CloneSuffix))
        {
            cubeName = cubeName.Substring(0, cubeName.Length - CloneSuffix.Length);
        }
        uint id;
        if (uint.TryParse(cubeName.Trim(), out id))
        {
            return new CubeTypeID(id);
        }
        return new CubeTypeID(0);
    }

    public bool IsCubeValid(CubeTypeID cubeId)
    {
        return _entries.ContainsKey(cubeId);
    }

    public ItemDescriptor GetItemDescriptorFromCube(int cubeId)
    {
        foreach (CubeEntry entry in _entries.Values)
        {
            ItemDescriptor descriptor = entry.data.cubeData.itemDescriptor;
            if (descriptor != null && ItemDescriptorKey.GenerateKey(descriptor) == cubeId)
            {
                return descriptor;
            }
        }
        return null;
    }

    public int GetCubeShields(uint cubeId)
    {
        CubeEntry entry;
        return _entries.TryGetValue(new CubeTypeID(cubeId), out entry) ? entry.shields : 0;
    }

    public int GetCubeHealth(uint cubeId)
    {
        CubeEntry entry;
        return _entries.TryGetValue(new CubeTypeID(cubeId), out entry) ? entry.health : 0;
    }

    public uint GetCubeCPURating(CubeTypeID cubeId)
    {
        CubeEntry entry;
        return _entries.TryGetValue(cubeId, out entry) ? entry.data.cubeData.cpuRating : 0u;
    }

    public ItemDescriptor GetCubeItemDescriptor(CubeTypeID cubeId)
    {
        CubeEntry entry;
        return _entries.TryGetValue(cubeId, out entry) ? entry.data.cubeData.itemDescriptor : null;
    }

    public bool IsIndestructible(uint cubeId)
    {
        CubeEntry entry;
        return _entries.TryGetValue(new CubeTypeID(cubeId), out entry) && entry.indestructible;
    }

    private void OnCubeDefinitionsLoaded(ReadOnlyDictionary<CubeTypeID, CubeDefinition> definitions)
    {
        foreach (KeyValuePair<CubeTypeID, CubeDefinition> definition in definitions)
        {
            CubeEntry entry = GetOrAddEntry(definition.Key);
            entry.data.cubeData.cpuRating = definition.Value.cpuRating;
            entry.data.cubeData.itemDescriptor = definition.Value.itemDescriptor;
            entry.health = definition.Value.health;
        }
    }

    private CubeEntry GetOrAddEntry(CubeTypeID cubeId)
    {
        CubeEntry entry;
        if (_entries.TryGetValue(cubeId, out entry))
        {
            return entry;
        }
        string resourceName = cubeId.ID.ToString();
        PersistentCubeData cubeData = new PersistentCubeData();
        cubeData.cubeType = cubeId;
        CubeTypeData data = new CubeTypeData();
        data.prefab = Resources.Load(resourceName) as GameObject;
        if (data.prefab != null)
        {
            foreach (CubeConnectionPoint point in data.prefab.GetComponents<CubeConnectionPoint>())
            {
                cubeData.connectionPoints.Add(new ConnectionPoint(point.offset, point.direction));
            }
        }
        data.nameStrKey = resourceName;
        data.spriteName = resourceName;
        data.cubeData = cubeData;
        entry = new CubeEntry();
        entry.data = data;
        _entries[cubeId] = entry;
        _cubeKeys.Add(cubeId);
        return entry;
    }
}
