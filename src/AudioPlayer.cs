using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class AudioPlayer : CubeConfig, IWaitForFrameworkInitialization
{
    private readonly Dictionary<uint, uint> _owned = new Dictionary<uint, uint>();
    private readonly Dictionary<uint, uint> _reserved = new Dictionary<uint, uint>();
    private readonly List<Action> _completionCallbacks = new List<Action>();
    private HashSet<uint> _unlockedCubeIds = new HashSet<uint>();
    private Action<CubeTypeID, uint> _onCountChanged = delegate { };
    private Action _onUnlockChanged = delegate { };
    private bool _isLoaded;

    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        RefreshCubeCounts(null);
    }

    public void SubscribeCubeCountChanged(Action<CubeTypeID, uint> onCountChanged)
    {
        _onCountChanged += onCountChanged;
    }

    public void UnsubscribeCubeCountChanged(Action<CubeTypeID, uint> onCountChanged)
    {
        _onCountChanged -= onCountChanged;
    }

    public uint GetCubeOwned(CubeTypeID cubeId)
    {
        return Get(_owned, cubeId.ID);
    }

    public uint GetCubeReserved(CubeTypeID cubeId)
    {
        return Get(_reserved, cubeId.ID);
    }

    public uint GetCubeAvailable(CubeTypeID cubeId)
    {
        uint owned = GetCubeOwned(cubeId);
        uint reserved = GetCubeReserved(cubeId);
        return owned > reserved ? owned - reserved : 0u;
    }

    public uint GetCubeCapacity(CubeTypeID cubeId)
    {
        return Math.Max(GetCubeOwned(cubeId), GetCubeReserved(cubeId));
    }

    public uint GetCubeExcess(CubeTypeID cubeId)
    {
        uint owned = GetCubeOwned(cubeId);
        uint reserved = GetCubeReserved(cubeId);
        return reserved > owned ? reserved - owned : 0u;
    }

    public void DecrementCubeReservation(CubeTypeID cubeId)
    {
        uint reserved = GetCubeReserved(cubeId);
        if (reserved == 0u)
        {
            return;
        }
        _reserved[cubeId.ID] = reserved - 1u;
        NotifyCountChanged(cubeId.ID);
    }

    public void SetCompletionCallback(Action onComplete)
    {
        if (_isLoaded)
        {
            onComplete();
            return;
        }
        _completionCallbacks.Add(onComplete);
    }

    public void RefreshCubeCounts(Action onComplete)
    {
        RequestFactory.Create<IRewardSource2>().SetAnswer(new ServiceAnswer<Dictionary<uint, uint>>(counts => OnCubeCountsLoaded(counts, onComplete), ErrorWindow.ShowServiceErrorWindow)).Execute();
    }

    private void OnCubeCountsLoaded(Dictionary<uint, uint> counts, Action onComplete)
    {
        _owned.Clear();
        foreach (KeyValuePair<uint, uint> entry in counts)
        {
            _owned[entry.Key] = entry.Value;
        }
        _isLoaded = true;
        HashSet<uint> cubeIds = new HashSet<uint>(_owned.Keys);
        cubeIds.UnionWith(_reserved.Keys);
        foreach (uint cubeId in cubeIds)
        {
            NotifyCountChanged(cubeId);
        }
        Action[] callbacks = _completionCallbacks.ToArray();
        _completionCallbacks.Clear();
        for (int i = 0; i < callbacks.Length; i++)
        {
            callbacks[i]();
        }
        if (onComplete != null)
        {
            onComplete();
        }
    }

    public void SetCubeCount(CubeTypeID cubeId, uint count)
    {
        _owned[cubeId.ID] = count;
        NotifyCountChanged(cubeId.ID);
    }

    public void AddCubes(CubeTypeID cubeId, uint count)
    {
        _owned[cubeId.ID] = GetCubeOwned(cubeId) + count;
        NotifyCountChanged(cubeId.ID);
    }

    public void RemoveCube(CubeTypeID cubeId)
    {
        uint owned = GetCubeOwned(cubeId);
        if (owned == 0u)
        {
            return;
        }
        _owned[cubeId.ID] = owned - 1u;
        NotifyCountChanged(cubeId.ID);
    }

    public void ReserveCubes(CubeTypeID cubeId, uint count)
    {
        _reserved[cubeId.ID] = GetCubeReserved(cubeId) + count;
        NotifyCountChanged(cubeId.ID);
    }

    public void ClearCubeReservation(CubeTypeID cubeId)
    {
        if (_reserved.Remove(cubeId.ID))
        {
            NotifyCountChanged(cubeId.ID);
        }
    }

    public void ClearAllCubeReservations()
    {
        List<uint> cubeIds = new List<uint>(_reserved.Keys);
        _reserved.Clear();
        for (int i = 0; i < cubeIds.Count; i++)
        {
            NotifyCountChanged(cubeIds[i]);
        }
    }

    public bool IsCubeAvailable(CubeTypeID cubeId)
    {
        return GetCubeAvailable(cubeId) > 0u;
    }

    public Dictionary<uint, uint> GetCubeCountTable()
    {
        return new Dictionary<uint, uint>(_owned);
    }

    public HashSet<uint> GetUnlockedCubeIds()
    {
        return _unlockedCubeIds;
    }

    public void SetUnlockedCubeIds(HashSet<uint> cubeIds)
    {
        _unlockedCubeIds = cubeIds ?? new HashSet<uint>();
        _onUnlockChanged();
    }

    public void SubscribeUnlockChanges(Action onUnlockChanged)
    {
        _onUnlockChanged += onUnlockChanged;
    }

    private void NotifyCountChanged(uint cubeId)
    {
        CubeTypeID cubeType = new CubeTypeID(cubeId);
        _onCountChanged(cubeType, GetCubeAvailable(cubeType));
    }

    private static uint Get(Dictionary<uint, uint> counts, uint cubeId)
    {
        uint count;
        counts.TryGetValue(cubeId, out count);
        return count;
    }
}
