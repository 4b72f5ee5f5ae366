/*
 * Caches per-cube data keyed by CubeTypeID, filled by chained service requests. Injection creates
 * the map and requests cube definitions. Reload marks status unloaded, shows the loading icon and
 * requests the timed slot; that answer stores the slot values and then requests rarities. IsLoaded
 * is true only once the types, rarities and status flags are all set, and the lookups read the
 * shared _entries map.
 */
using Mothership;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed partial class CubeInfoCache : IDependencyInjectable, IAchievements
{
    /// <summary>
    /// Null until OnDependenciesInjected runs; the lookup methods read it directly.
    /// </summary>
    private Dictionary<CubeTypeID, CubeEntry> _entries;

    /// <summary>
    /// IsLoaded needs all three load flags true, and Reload clears only the status flag.
    /// </summary>
    private bool _typesLoaded;

    private bool _raritiesLoaded;

    private bool _statusLoaded;

    /// <summary>
    /// Copied from the latest TimedSlot answer and read by IsWithinSlot.
    /// </summary>
    private bool _slotEnabled;

    private uint _slotOwner;

    private uint _slotStart;

    internal sealed class CubeEntry
    {
        public CubeKind CubeType;

        public long Cooldown;

        public bool Unlocked;

        public int Count;

        public Loot.CubeRarity Rarity;

        /// <summary>
        /// These defaults mark an entry not yet filled: Unknown type, Cooldown -1, Undefined
        /// rarity, locked, zero count.
        /// </summary>
        public CubeEntry()
        {
            CubeType = CubeKind.Unknown;
            Cooldown = -1L;
            Rarity = Loot.CubeRarity.Undefined;
            Unlocked = false;
            Count = 0;
        }
    }

    public CubeInfoCache()
    {
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        _entries = new Dictionary<CubeTypeID, CubeEntry>();
        // Definitions are requested here with no failure handler, unlike the status request in
        // Reload.
        CubeRarityRequest2 request = ServiceRequestFactory.Create<CubeRarityRequest2>();
        request.SetAnswer(new ServiceAnswer<ReadOnlyDictionary<CubeTypeID, CubeDefinition>>(OnCubeDefinitionsLoaded));
        request.Execute();
    }

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory { private get; set; }

    [Inject]
    internal LoadingIconPresenter LoadingIcon { private get; set; }

    [SpecialName]
    public bool IsLoaded()
    {
        bool flag = true;
        // == binds tighter than &&, so this is simply all three flags being true.
        return _raritiesLoaded && _typesLoaded && _statusLoaded == flag;
    }

    public void Reload()
    {
        // Cleared first so IsLoaded reports false until the new status arrives.
        _statusLoaded = false;
        LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518534974));
        CubeStatusRequest request = ServiceRequestFactory.Create<CubeStatusRequest>();
        request.SetAnswer(new ServiceAnswer<TimedSlot>(OnCubeStatusLoaded, (ServiceBehaviour behaviour) =>
        {
            // On failure the icon is hidden while the error window shows; ResumeLoadingIcon is
            // passed as the window's callback and shows the icon again.
            LoadingIcon.NotifyLoadingDone();
            ErrorWindow.ShowServiceErrorWindow(behaviour, ResumeLoadingIcon);
        }));
        request.Execute();
    }

    public CubeKind GetCubeInfo(CubeTypeID cubeId)
    {
        // Indexes directly, so an id missing from the map throws KeyNotFoundException;
        // GetCubeRarity checks first.
        return _entries[cubeId].CubeType;
    }

    public long GetCubePrice(CubeTypeID cubeId)
    {
        // Returns the entry's Cooldown field, which is -1 for a default entry.
        return _entries[cubeId].Cooldown;
    }

    public Loot.CubeRarity GetCubeRarity(CubeTypeID cubeId)
    {
        if (!_entries.ContainsKey(cubeId))
        {
            // Unknown ids fall back to Undefined instead of throwing.
            return Loot.CubeRarity.Undefined;
        }
        else
        {
            return _entries[cubeId].Rarity;
        }
    }

    private void OnCubeStatusLoaded(TimedSlot slot)
    {
        _statusLoaded = true;
        _slotOwner = slot.GetOwner();
        _slotEnabled = slot.IsEnabled();
        _slotStart = slot.GetStart();
        // Rarities are requested only after the status answer arrives, chaining the two loads.
        CubeRarityRequest request = ServiceRequestFactory.Create<CubeRarityRequest>();
        request.SetAnswer(new ServiceAnswer<ReadOnlyDictionary<uint, CubeRarityData>>(OnRaritiesLoaded));
        request.Execute();
    }

    private bool IsWithinSlot(int value)
    {
        // uint compared with int promotes both to long: with owner 5 and start 3, value 4 gives
        // true (5 > 4), value 6 gives false, and any negative value gives true.
        if (_slotEnabled)
        {
            if (_slotOwner > value)
            {
                return true;
            }
            if (_slotStart >= value)
            {
                return true;
            }
        }
        return false;
    }

    private void ResumeLoadingIcon()
    {
        // Shows the same loading message that Reload displays.
        LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518534974));
    }
}
