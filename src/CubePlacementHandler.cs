/*
 * Decides whether a cube may be placed, and reports why when it may not. TryPlaceCube screens the
 * placement flags first. ReportPlacementFailure then checks, in order, the stock in CubeConfig,
 * the CPU headroom and the weapon category limit. The first check that fails dispatches an
 * InvalidPlacementType through the PlacementObservable and raises the matching subscriber event.
 * CPU figures reach the handler through listeners registered on CpuBudgetSource after injection,
 * and CPU checks fail until both figures have arrived.
 */
using Svelto.IoC;
using UnityEngine;

internal sealed class CubePlacementHandler : IDependencyInjectable
{
    private System.Action<CubeTypeID> __mDispatchOutOfStock;
    private System.Action __mDispatchOutOfCpu;
    private System.Action __mDispatchOverCategoryLimit;
    private CubeConfig __mActiveWeaponRegistry;
    private CpuBudgetSource __mWeaponRegistry;
    private ICubeList __mAvailableCubes;
    private ItemCountTracker __mLoadoutRegistry;
    private MirrorModeInput __mGameOverWindow;
    /// <summary>
    /// Both CPU fields start at this sentinel. CheckCpu refuses any placement while either field
    /// still holds it, which means no update has come from CpuBudgetSource yet.
    /// </summary>
    private float __mPlayerCurrentCpu = 4294967296f;
    private float __mPlayerMaxCpu = 4294967296f;
    private PlacementObservable __mDispatcher;

    public CubePlacementHandler(PlacementObservable dispatcher)
        : base()
    {
        // The events start as empty delegates, so they can be invoked with no null check even when
        // nobody has subscribed.
        __mDispatchOutOfStock = delegate { };
        __mDispatchOutOfCpu = delegate { };
        __mDispatchOverCategoryLimit = delegate { };
        __mDispatcher = dispatcher;
    }

    public void SubscribeCubeDepleted(System.Action<CubeTypeID> callback)
    {
        __mDispatchOutOfStock += callback;
    }

    public void UnsubscribeCubeDepleted(System.Action<CubeTypeID> callback)
    {
        __mDispatchOutOfStock -= callback;
    }

    public void SubscribeCpuExceeded(System.Action callback)
    {
        __mDispatchOutOfCpu += callback;
    }

    public void UnsubscribeCpuExceeded(System.Action callback)
    {
        __mDispatchOutOfCpu -= callback;
    }

    public void SubscribeMaxCategories(System.Action callback)
    {
        __mDispatchOverCategoryLimit += callback;
    }

    public void UnsubscribeMaxCategories(System.Action callback)
    {
        __mDispatchOverCategoryLimit -= callback;
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        // This runs after injection, so CpuRatingProvider must already be set. These listeners are
        // the only place the two CPU fields get updated.
        __mWeaponRegistry.AddCpuRangeListener(new System.Action<uint, uint>(CubeCpuDidChange));
        __mWeaponRegistry.AddCpuRatingListener(new System.Action<uint>(CubeCategoryCountDidChange));
    }

    [Inject]
    internal CubeConfig CubeInventory
    {
        private get
        {
            return __mActiveWeaponRegistry;
        }
        set
        {
            __mActiveWeaponRegistry = value;
        }
    }

    [Inject]
    internal CpuBudgetSource CpuRatingProvider
    {
        private get
        {
            return __mWeaponRegistry;
        }
        set
        {
            __mWeaponRegistry = value;
        }
    }

    [Inject]
    internal ICubeList CubeList
    {
        private get
        {
            return __mAvailableCubes;
        }
        set
        {
            __mAvailableCubes = value;
        }
    }

    [Inject]
    internal ItemCountTracker ItemSlotProvider
    {
        private get
        {
            return __mLoadoutRegistry;
        }
        set
        {
            __mLoadoutRegistry = value;
        }
    }
    
    [Inject]
    internal MirrorModeInput PlacementPermissions
    {
        private get
        {
            return __mGameOverWindow;
        }
        set
        {
            __mGameOverWindow = value;
        }
    }

    public bool TryPlaceCube(CubeTypeID typeID, CubePlacementFlags cubeErrorFlags)
    {
        // A ghost-only placement is rejected silently, with no message, while mirror mode is off.
        if(cubeErrorFlags.IsMirrorGhostOnly() && !__mGameOverWindow.IsMirrorOn())
            return false;

        // Only a placement that has a face and is not blocked reaches the resource checks. Any
        // other placement falls through to the overlap flags, which choose the message to
        // dispatch, and the method returns false in every such case.
        if(cubeErrorFlags.HasFace() && !cubeErrorFlags.IsPlacementBlocked())
        {
            return ReportPlacementFailure(typeID, cubeErrorFlags);
        }
        else if (cubeErrorFlags.OverlapsCubes())
        {
            Mothership.InvalidPlacementType msgType = Mothership.InvalidPlacementType.AttemptPlaceCube_OverlappingCubes;
            __mDispatcher.Dispatch(ref msgType);
        }
        else if (cubeErrorFlags.OverlapsMirrorGhost())
        {
            Mothership.InvalidPlacementType msgType = Mothership.InvalidPlacementType.AttemptPlaceCube_OverlappingMirrorGhost;
            __mDispatcher.Dispatch(ref msgType);
        }

        return false;
    }

    /// <summary>
    /// Returns true only when the stock, CPU and category checks all pass. The first check that
    /// fails dispatches its message, raises its event and stops the checks that follow.
    /// </summary>
    public bool ReportPlacementFailure(CubeTypeID typeID, CubePlacementFlags cubeErrorFlags)
    {
        if (__mActiveWeaponRegistry.GetCubeAvailable(typeID) > 0U)
        {
            if (CheckCpu(typeID))
            {
                if (!CheckCategoryLimit(typeID))
                {
                    return true;
                }

                Mothership.InvalidPlacementType msgType = Mothership.InvalidPlacementType.AttemptPlaceCube_MaxWeaponCategories;
                __mDispatcher.Dispatch(ref msgType);
                __mDispatchOverCategoryLimit();
                return false;
            }

            Mothership.InvalidPlacementType msgInvalidPlacementType = Mothership.InvalidPlacementType.AttemptPlaceCube_OverCPULimit;
            __mDispatcher.Dispatch(ref msgInvalidPlacementType);
            __mDispatchOutOfCpu();

            return false;
        }

        Mothership.InvalidPlacementType msgOutOfStock = Mothership.InvalidPlacementType.AttemptPlaceCube_NoneLeft;
        __mDispatcher.Dispatch(ref msgOutOfStock);
        __mDispatchOutOfStock(typeID);

        // An out-of-stock result also posts a sound event through Fabric.
        Fabric.EventManager.Instance.PostEvent(StringResolver.ResolveString(1518568345), Fabric.EventAction.PlaySound);
        return false;
    }

    void CubeCpuDidChange(uint maxCpu, uint otherValue)
    {
        // Only the first argument is stored, as the maximum; the second is ignored.
        __mPlayerMaxCpu = (float)maxCpu;
    }

    void CubeCategoryCountDidChange(uint currentCount)
    {
        // The value from the rating listener is stored as the current CPU that CheckCpu adds to.
        __mPlayerCurrentCpu = (float)currentCount;
    }

    bool CheckCpu(CubeTypeID typeID)
    {
        if (__mPlayerCurrentCpu != 4294967296f && __mPlayerMaxCpu != 4294967296f)
        {
            uint cubeCpu = __mAvailableCubes.GetCubeCPURating(typeID);
            if (cubeCpu == 0U)
            {
                // A cube rated at zero always fits, once both totals are known.
                return true;
            }

            // For example, with current 10 and max 12, a cube rated 3 gives 13, which is over 12,
            // so the check returns false. A cube rated 2 gives exactly 12 and fits.
            if(__mPlayerCurrentCpu + cubeCpu <= __mPlayerMaxCpu)
            {
                return true;
            }
            return false;
        }
        return false;
    }
    
    bool CheckCategoryLimit(CubeTypeID typeID)
    {
        ItemDescriptor id = __mAvailableCubes.GetCubeItemDescriptor(typeID);
        // Only activable items count toward the category limit. A missing descriptor or a
        // non-activable item never blocks placement.
        if (id != null && id.isActivable)
            return __mLoadoutRegistry.IsAtCategoryLimit(id);

        return false;
    }
}
