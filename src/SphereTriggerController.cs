/*
 * Keeps one pooled trigger sphere under a machine and enables it only while the machine's box
 * colliders plus the active scene colliders add up to less volume than a sphere of the
 * server-given radius. The constructor requests server info, and the answer sets both the radius
 * and the volume limit of 4/3·π·r³; until then both are zero. PlaceSphere takes a sphere from the
 * pool if needed, then positions and resizes it and compares the volumes. ReleaseSphere returns
 * the sphere to the pool, and service errors open an error window.
 */
using Svelto.DataStructures;
using UnityEngine;
using Svelto.ServiceLayer;

internal sealed class SphereTriggerController
{
    private int _layer;
    private Transform _parentForColliders;
    private float _maxAllowedNodeExitVolume;
    private float _liveObjectPhysicsLimit;
    private SphereCollider _groupSphereCollider;
    private FasterList<Collider> _sceneColliders;
    private readonly IServiceRequestFactory _serviceRequestFactory;
    private readonly ObjectPool<SphereCollider> _sphereColliderPool;
    private readonly System.Func<SphereCollider> _requestNewObject;

    public SphereTriggerController(IServiceRequestFactory serviceRequestFactory, MachineEvents pool, FasterList<Collider> sceneColliders)
    {
        _serviceRequestFactory = serviceRequestFactory;
        ConfigExitNodeVolumeCalculation();

        _sphereColliderPool = pool;
        _requestNewObject = CreateSphereCollider;

        // Scene colliders are held in a new FasterList built from the given one.
        _sceneColliders = new FasterList<Collider>(sceneColliders);
    }

    private void ConfigExitNodeVolumeCalculation()
    {
        GetServerInfoRequest infoRequest = _serviceRequestFactory.Create<GetServerInfoRequest>();
        var request = infoRequest;

        request.SetAnswer(new ServiceAnswer<ServerInfoResponse>((resultIsIncorrect) =>
        {
            _liveObjectPhysicsLimit = resultIsIncorrect.ObjectPhysicsLimit;
            // Sphere volume of the limit radius; for example, a limit of 2 gives 4/3·π·8 ≈ 33.51.
            _maxAllowedNodeExitVolume = 1.3333334f * (Mathf.PI * (_liveObjectPhysicsLimit * _liveObjectPhysicsLimit * _liveObjectPhysicsLimit));

            return;
        }, ErrorCallback));

        infoRequest.Execute();
    }

    #region Maintain Sphere
    public void ReleaseSphere()
    {
        // Returns the sphere to pool 0 and clears the field, so the next PlaceSphere takes one
        // from the pool again.
        _sphereColliderPool.Recycle(_groupSphereCollider, 0);
        _groupSphereCollider = null;
    }

    /// <summary>
    /// Takes a sphere from pool 0, passing CreateSphereCollider as the maker. It starts inactive,
    /// and RefreshCollider decides whether it turns on.
    /// </summary>
    private SphereCollider CreateSphere()
    {
        var sphereController = _sphereColliderPool.Use(0, _requestNewObject);

        sphereController.radius = _liveObjectPhysicsLimit;

        var cp = sphereController.gameObject;
        cp.transform.parent = _parentForColliders;
        cp.layer = _layer;

        cp.SetActive(false);

        return sphereController;
    }

    /// <summary>
    /// New spheres are environment-tagged triggers on LayerMasks.LayerIndex18; CreateSphere then
    /// replaces that layer with the one given to PlaceSphere.
    /// </summary>
    internal static SphereCollider CreateSphereCollider()
    {
        var sp = new GameObject(StringResolver.ResolveString(1518507234)).AddComponent<SphereCollider>();
        sp.gameObject.layer = LayerMasks.LayerIndex18;
        sp.tag = HitScanner.EnvironmentTag;
        sp.isTrigger = true;
        return sp;
    }
    #endregion

    public void PlaceSphere(Transform setParent, int layer, ColliderPool colliderPool, Vector3 centerOffset)
    {
        _parentForColliders = setParent;

        _layer = layer;

        if (_groupSphereCollider == null)
        {
            _groupSphereCollider = CreateSphere();
        }

        _groupSphereCollider.transform.localPosition = centerOffset;
        _groupSphereCollider.radius = _liveObjectPhysicsLimit;

        var colliderVolume = CalculateTotalVolumeFromMachine(colliderPool.GetColliders());

        // The sphere is active only while the total is strictly below the limit. For example, with
        // a limit of 33.51, one 2×2×2 box (8) plus a scene sphere of radius 1 (≈4.19) gives 12.19,
        // so the sphere is enabled.
        RefreshCollider((colliderVolume < _maxAllowedNodeExitVolume));
    }

    /// <summary>
    /// Box volumes use the collider's local size, not its transform scale. Machine colliders always
    /// count, scene colliders count only when active and enabled, and collider types other than box
    /// and sphere add nothing.
    /// </summary>
    private float CalculateTotalVolumeFromMachine(FasterList<ColliderEntry> groupActiveMachineColliders)
    {
        float totalColliderVolume = 0f;

        for (int i = 0; i < groupActiveMachineColliders.Count; i++)
        {
            var size = groupActiveMachineColliders[i].machineBoxCollider.size;
            var volume = size.x * size.y * size.z;
            totalColliderVolume += volume;
        }

        for (int i = 0; i < _sceneColliders.Count; i++)
        {
            Collider col = _sceneColliders[i];
            if (col.gameObject.activeInHierarchy && col.enabled)
            {
                if (col is BoxCollider)
                {
                    var size = (col as BoxCollider).size;
                    var volume = size.x * size.y * size.z;
                    totalColliderVolume += volume;
                }
                else if (col is SphereCollider)
                {
                    var size = (col as SphereCollider).radius;
                    var volume = 1.3333334f * (Mathf.PI * (size * size * size));
                    totalColliderVolume += volume;
                }
            }
        }

        return totalColliderVolume;
    }

    /// <summary>
    /// SetActive is called only when the wanted state differs from the current one.
    /// </summary>
    private void RefreshCollider(bool state)
    {
        var currentAvatar = _groupSphereCollider.gameObject;
        if (currentAvatar.activeInHierarchy != state)
        {
            currentAvatar.SetActive(state);
        }
    }

    #region Errors
    private static void ErrorCallback(ServiceBehaviour errorType)
    {
        ErrorWindow.ShowServiceErrorWindow(errorType);
    }
    #endregion
}
