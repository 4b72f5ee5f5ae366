/*
 * Decides whether each weapon shot that reports ready is fired or misfired. Add subscribes
 * OnShotReadyToFire to a node's shotIsReadyToFire and Remove unsubscribes; the node is then looked
 * up by id in the database set through nodesDB. CanFire checks the aim error against a threshold
 * fetched from server info after injection and casts a short ray for obstacles. Tick clears
 * justFired on every shooting node, so the flag marks a shot only until the next tick.
 */
using Svelto.ES;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using Simulation;
using UnityEngine;

sealed class WeaponFireEngine4 : SingleNodeEngine<SmartWeaponFireNode>, IDependencyInjectable, IQueryableNodeEngine, ITickable
{
    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }
    public IEngineNodeDB nodesDB { set { nodesDatabase = value; } }

    public WeaponFireEngine4(WeaponMisfiredAllObservable weaponMisfiredAllObservable)
    {
        misfiredObservable = weaponMisfiredAllObservable;
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        LoadFireAngleThreshold();
    }

    /// <summary>
    /// fireAngleThreshold stays 0 until the answer arrives, so until then any nonzero aim error
    /// misfires.
    /// </summary>
    void LoadFireAngleThreshold()
    {
        var request = RequestFactory.Create<GetServerInfoRequest>();
        request.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<ServerInfoResponse>(delegate(ServerInfoResponse answer)
        {
            fireAngleThreshold = answer.abaw;
        }));
        request.Execute();
    }

    static bool CanFire(SmartWeaponFireNode weaponFireNode, float threshold)
    {
        var firePosition = WeaponAim.GetMuzzlePosition(weaponFireNode.muzzleFlashComponent);
        var fireDirection = WeaponAim.ComputeAimDirection(firePosition, weaponFireNode);

        // The launch direction is written before any check, so it is updated even when the shot
        // misfires.
        weaponFireNode.projectileCreationComponent.launchDirection = fireDirection;

        var aimingVariablesComponent = weaponFireNode.aimingVariablesComponent;

        if (aimingVariablesComponent.isBlocked)
            return false;

        var deltaHoriz = Mathf.DeltaAngle(Mathf.Rad2Deg * aimingVariablesComponent.currHorizAngle,
            Mathf.Rad2Deg * aimingVariablesComponent.targetHorizAngle);
        var deltaVert = Mathf.DeltaAngle(Mathf.Rad2Deg * aimingVariablesComponent.currVertAngle,
            Mathf.Rad2Deg * aimingVariablesComponent.targetVertAngle);

        // Compares the squared combined error in degrees with the squared threshold. Example:
        // errors of 3 and 4 give 25, which passes a threshold of 5.
        float angleSquare = deltaHoriz * deltaHoriz + deltaVert * deltaVert;

        if (angleSquare > (threshold * threshold))
            return false;

        // Anything on LayerMask07 within 100 units along the aim blocks the shot.
        if (Physics.Raycast(firePosition, fireDirection, 100, LayerMasks.LayerMask07))
            return false;

        return true;
    }

    void OnShotReadyToFire(IShootingComponent shootingComponent, int shotEntityID)
    {
        SmartWeaponFireNode weaponFireNode;
        if (GetNodesDB().QueryNode(shotEntityID, out weaponFireNode))
        {
            int weaponNodeID = weaponFireNode.ID;

            // ownerNode is the first weapon that misfired since the last shot. When it reports
            // ready again it fires whatever CanFire returns, and a machine-level misfire event
            // carries its owner's machineId.
            if (CanFire(weaponFireNode, fireAngleThreshold) || weaponFireNode == ownerNode)
            {
                if (weaponFireNode == ownerNode)
                {
                    int playerID = weaponFireNode.ownerComponent.machineId;
                    misfiredObservable.Dispatch(ref playerID);
                }

                weaponFireNode.shootingComponent.justFired = true;
                weaponFireNode.shootingComponent.lastFireTime = Time.time;
                weaponFireNode.shootingComponent.shotIsGoingToBeFired.Dispatch(ref weaponNodeID);

                // Any fired shot clears ownerNode, so the next misfire sets it again.
                ownerNode = null;
            }
            else
            {
                if (ownerNode == null)
                {
                    ownerNode = weaponFireNode;
                }

                var node = weaponFireNode;
                // A misfire advances to the next muzzle flash location, wrapping to 0 after the
                // last.
                node.muzzleFlashComponent.activeMuzzleFlash =
                    (node.muzzleFlashComponent.activeMuzzleFlash + 1) % node.muzzleFlashComponent.muzzleFlashLocations.Count;

                weaponFireNode.misfireComponent.weaponMisfired.Dispatch(ref weaponNodeID);
            }
        }
    }

    public void Tick(float deltaSec)
    {
        var batches = GetNodesDB().QueryNodes<WeaponShootingNode>().GetEnumerator();

        while (batches.MoveNext())
            batches.Current.shootingComponent.justFired = false;
    }

    protected override void Add(SmartWeaponFireNode node)
    {
        node.shootingComponent.shotIsReadyToFire.subscribers += OnShotReadyToFire;
    }

    protected override void Remove(SmartWeaponFireNode node)
    {
        node.shootingComponent.shotIsReadyToFire.subscribers -= OnShotReadyToFire;
    }

    SmartWeaponFireNode ownerNode;
    readonly WeaponMisfiredAllObservable misfiredObservable;

    float fireAngleThreshold;

    IEngineNodeDB nodesDatabase;

    IEngineNodeDB GetNodesDB()
    {
        return nodesDatabase;
    }
}
