/*
 * Casts rays from a machine against other machines, shields and the environment, filling an array
 * of HitResult entries. Each public entry point picks layers from the scan context, stores that
 * choice in the static ActiveLayerMask, then calls ScanInternal, which reads it. ScanCore first
 * runs a player-only pass and stops early when that pass hits a cube belonging to the owner's
 * machine. Machine hits go through ResolveCubeHits, which asks CubeRaycaster for the struck cells
 * and rewrites their world positions. The single-result wrappers share one static one-slot array,
 * and ResolveCubeHits reuses one static RaycastArgs, so calls must not overlap.
 */
using UnityEngine;

internal static class HitScanner
{
    public static readonly string PrimaryTag = StringResolver.ResolveString(1518508474);
    public static readonly string SecondaryTag = StringResolver.ResolveString(1518511674);
    public static readonly string EnvironmentTag = StringResolver.ResolveString(1518511633);
    /// <summary>
    /// Shared between calls. Each entry point overwrites it just before ScanInternal, which ORs it
    /// with the LayerIndex20 bit for its first cast.
    /// </summary>
    public static int ActiveLayerMask = LayerMasks.LayerMask10;
    public static int PlayerLayerMask = LayerMasks.LayerMask07;
    public static int EnvironmentLayerMask = LayerMasks.LayerMask03;
    public static int FallbackLayerMask = LayerMasks.LayerIndex19;
    static CubeRaycaster.RaycastArgs rayArgs = new CubeRaycaster.RaycastArgs();
    /// <summary>
    /// One-slot buffer behind Scan, ScanPair and ScanAll; only element 0 is copied out to the
    /// caller.
    /// </summary>
    static HitResult[] sharedResults = new HitResult[1];

    public static bool Scan(ref ScanRay ray, ref ScanContext context, ref HitResult hit)
    {
        bool result = ScanCore(ref ray, ref ray, ref context, sharedResults, out _, 1);
        hit = sharedResults[0];
        return result;
    }

    /// <summary>
    /// Like Scan, except the owner check uses playerRay, while the world, shield and environment
    /// casts use worldRay.
    /// </summary>
    public static bool ScanPair(ref ScanRay playerRay, ref ScanRay worldRay, ref ScanContext context, ref HitResult hit)
    {
        bool result = ScanCore(ref playerRay, ref worldRay, ref context, sharedResults, out _, 1);
        hit = sharedResults[0];
        return result;
    }

    /// <summary>
    /// Fills the caller's results. hitCount reports how many machine cells ScanInternal resolved
    /// and stays 0 for shield or environment hits.
    /// </summary>
    public static bool ScanBuffered(ref ScanRay ray, ref ScanContext context, HitResult[] results, out int hitCount, int maxHits) =>
        ScanCore(ref ray, ref ray, ref context, results, out hitCount, maxHits);

    public static bool ScanCore(ref ScanRay playerRay, ref ScanRay worldRay, ref ScanContext context, HitResult[] results, out int hitCount, int maxHits)
    {
        hitCount = 0;
        // Every slot of results goes through agaz with the ray before casting, whatever maxHits
        // is.
        for (int i = 0; i < results.Length; i++)
            results[i].agaz(ref playerRay);

        // Each branch picks the owner-check mask and the mask the world pass will use. A true from
        // ScanPlayers returns at once, so the world cast never runs.
        if (context.IsPrimaryPass)
        {
            if (ScanPlayers(ref playerRay, ref context, results, LayerMasks.LayerMask08))
                return true;
            ActiveLayerMask = LayerMasks.LayerMask11;
        }
        else if (context.TeamRelations.IsLocalPlayer(TargetType.Player, context.OwnerMachineId))
        {
            if (ScanPlayers(ref playerRay, ref context, results, LayerMasks.LayerMask07))
                return true;
            ActiveLayerMask = LayerMasks.LayerMask10;
        }
        else
        {
            if (ScanPlayers(ref playerRay, ref context, results, LayerMasks.LayerMask09))
                return true;
            ActiveLayerMask = LayerMasks.LayerMask12;
        }

        // Shield checks are on here, and allies are not skipped.
        return ScanInternal(ref worldRay, ref context, true, results, out hitCount, false);
    }

    public static bool ScanAll(ref ScanRay ray, ref ScanContext context, ref HitResult hit)
    {
        bool result = ScanAllCore(ref ray, ref context, sharedResults, true);
        hit = sharedResults[0];
        return result;
    }

    public static bool ScanAllCore(ref ScanRay ray, ref ScanContext context, HitResult[] results, bool skipAllies)
    {
        for (int i = 0; i < results.Length; i++)
            results[i].agaz(ref ray);

        // ScanAll has no owner pass; it picks one of two masks by whether the owner is the local
        // target id.
        if (context.OwnerMachineId == context.TeamRelations.GetLocalTargetId())
            ActiveLayerMask = LayerMasks.LayerMask10;
        else
            ActiveLayerMask = LayerMasks.LayerMask11;

        // With checkShields false, ScanInternal always recasts without the LayerIndex20 bit, so
        // shields never stop this ray.
        return ScanInternal(ref ray, ref context, false, results, out _, skipAllies);
    }

    static bool ScanInternal(ref ScanRay ray, ref ScanContext context, bool checkShields, HitResult[] results, out int hitCount, bool skipAllies)
    {
        TargetType targetType;
        bool hitForward;
        bool hitBackward;
        bool resolved = false;
        hitCount = 0;
        int i;
        bool isAlly;
        int ownerId;
        RaycastHit hit;
        // << binds tighter than |, so the mask is ActiveLayerMask plus the single LayerIndex20
        // layer.
        hitForward = UnityEngine.Physics.Raycast(ray.Origin, ray.Direction, out hit, ray.Range, ActiveLayerMask | 1 << LayerMasks.LayerIndex20);
        hitBackward = false;
        TargetType shieldType;
        GameObject hitObject;
        int machineId;
        HitResult shieldHit;
        HitResult environmentHit;
        if (checkShields)
        {
            if (hitForward)
            {
                RaycastHit backHit;
                // Unity raycasts ignore colliders the ray starts inside, so casting from the hit
                // point back toward the origin can find a shield surface the forward cast missed.
                // That backward hit replaces the forward hit only if it classifies as
                // FusionShield.
                hitBackward = UnityEngine.Physics.Raycast(hit.point, -ray.Direction, out backHit, UnityEngine.Vector3.Distance(ray.Origin, hit.point), 1 << LayerMasks.LayerIndex20);
                if (hitBackward)
                {
                    shieldType = LayerClassifier.ClassifyLayer(backHit.collider.gameObject.layer);
                    if (shieldType == TargetType.FusionShield)
                        hit = backHit;
                }
            }
            else
            {
                // With no forward hit, cast back from the far end over the whole range; the hit is
                // kept only when its tag equals ShieldTag. The far end matches the forward range
                // only when Direction has unit length.
                hitBackward = UnityEngine.Physics.Raycast(ray.Origin + ray.Direction * ray.Range, -ray.Direction, out hit, ray.Range, ActiveLayerMask | 1 << LayerMasks.LayerIndex20);
                if (hitBackward && 
                    (UnityEngine.Object)hit.collider
                    && hit.collider.tag != context.ShieldTag)
                {
                    hitBackward = false;
                }
            }
        }

        if (hitForward || hitBackward)
        {
            targetType = LayerClassifier.ClassifyLayer(hit.collider.gameObject.layer);
            // Without shield checks, or for a FusionShield not tagged ShieldTag on a non-primary
            // pass, recast without the LayerIndex20 bit so such shields are looked through.
            if (!checkShields
                || checkShields
                    && targetType == TargetType.FusionShield
                    && hit.collider.tag != context.ShieldTag
                    && !context.IsPrimaryPass)
            {
                hitForward = UnityEngine.Physics.Raycast(ray.Origin, ray.Direction, out hit, ray.Range, ActiveLayerMask);
                if (hitForward)
                    targetType = LayerClassifier.ClassifyLayer(hit.collider.gameObject.layer);
            }

            if (hitForward || hitBackward)
            {
                if (LayerClassifier.IsMachineTarget(targetType))
                {
                    hitObject = GameObjectResolver.GetRootGameObject(hit.transform);
                    machineId = context.EntityLookup.GetId(targetType, hitObject);
                    ownerId = context.MachineRegistry.GetParent(targetType, machineId);
                    // isAlly compares the struck machine owner's team with the scanning player's
                    // team. With skipAllies set, an ally hit resolves no cells and falls through
                    // to the environment cast.
                    isAlly = context.TeamRelations.GetTargetTeam(targetType, ownerId) == context.TeamRelations.GetTargetTeam(TargetType.Player, context.OwnerMachineId);
                    if (!skipAllies || !isAlly)
                    {
                        hitCount = ResolveCubeHits(ref ray, targetType, hit, ref context, machineId, results);
                        for (i = 0; i < hitCount; i++)
                        {
                            if (targetType == TargetType.Player)
                                results[i].hitAlly = isAlly;
                            else if (targetType == TargetType.TeamBase || targetType == TargetType.FusionTower)
                                results[i].hitOwnBase = isAlly;
                        }
                        resolved = hitCount > 0;
                    }
                }
                else if (checkShields && !resolved && targetType == TargetType.FusionShield && hit.collider != null && hit.collider.tag == context.ShieldTag)
                {
                    shieldHit = results[0];
                    shieldHit.hitPoint = hit.point;
                    shieldHit.normal = hit.normal;
                    shieldHit.targetType = TargetType.FusionShield;
                    results[0] = shieldHit;
                    resolved = true;
                }

                // Anything still unresolved, such as a skipped ally or a non-machine hit, falls
                // back to an environment-only cast from the same origin.
                if (!resolved)
                {
                    hitForward = UnityEngine.Physics.Raycast(ray.Origin, ray.Direction, out hit, ray.Range, EnvironmentLayerMask);
                    if (hitForward)
                    {
                        environmentHit = results[0];
                        environmentHit.hitPoint = hit.point;
                        environmentHit.normal = hit.normal;
                        environmentHit.targetType = TargetType.Environment;
                        results[0] = environmentHit;
                        resolved = true;
                    }
                }
            }
        }

        // The return value follows the last forward cast made, or a kept backward hit, rather than
        // whether results were filled.
        return hitForward || hitBackward;
    }

    /// <summary>
    /// Returns true only if some cell struck on layerMask belongs to the owner's machine; each
    /// resolved slot also gets its own hitSelf flag.
    /// </summary>
    static bool ScanPlayers(ref ScanRay ray, ref ScanContext context, HitResult[] results, int layerMask)
    {
        int count;
        bool hitSelf = false;
        bool hitAny;
        UnityEngine.GameObject hitObject;
        int machineId, hitTotal, i;
        bool isSelf;
        RaycastHit hit;
        hitAny = UnityEngine.Physics.Raycast(ray.Origin, ray.Direction, out hit, ray.Range, layerMask);
        if (hitAny)
        {
            hitObject = GameObjectResolver.GetRootGameObject(hit.transform);
            machineId = context.EntityLookup.GetId(TargetType.Player, hitObject);
            hitTotal = ResolveCubeHits(ref ray, TargetType.Player, hit, ref context, machineId, results);
            for (i = 0, count = hitTotal; i < count; i++)
            {
                int ownerId = context.MachineRegistry.GetParent(TargetType.Player, results[i].hitTargetMachineId);
                bool previous = hitSelf;
                results[i].hitSelf = isSelf = ownerId == context.OwnerMachineId;
                hitSelf = previous || isSelf;
            }
        }

        return hitSelf;
    }

    /// <summary>
    /// Looks up the target's damage profile, asks CubeRaycaster for the struck cells, and returns
    /// how many it wrote into results.
    /// </summary>
    static int ResolveCubeHits(ref ScanRay ray, TargetType targetType, RaycastHit hit, ref ScanContext context, int machineId, HitResult[] results)
    {
        UnityEngine.Rigidbody body;
        int hitCount, i;
        BadgeEventSource profile = context.DamageProfiles.Get(targetType, machineId);
        body = hit.rigidbody;
        rayArgs.Initialize(hit.point, body, ray.Origin, ray.Direction, ray.Range, profile, targetType, null);
        hitCount = CubeRaycaster.CastCubeRay(rayArgs, results);
        // If no cell is found and the collider is tagged EnvironmentTag, it retries from the hit
        // point toward the body's centre of mass. The length of that direction equals the distance
        // to the centre.
        if (hitCount <= 0 && hit.collider.tag == EnvironmentTag)
        {
            rayArgs.Initialize(hit.point, body, hit.point, body.worldCenterOfMass - hit.point, ray.Range, profile, targetType, null);
            hitCount = CubeRaycaster.CastCubeRay(rayArgs, results);
        }

        if (hitCount > 0)
        {
            Vector3 position = body.position;
            Quaternion rotation = body.rotation;
            for (i = 0; i < hitCount; i++)
            {
                HitResult result = results[i];
                Vector3 localOffset = AimMath.GetCellCenter(result.cellHit.Cell, targetType);
                // Each hit point becomes the struck cell's centre in world space. Example: a body
                // at the origin turned 90° about Y, with local offset (1,0,0), gives (0,0,-1). The
                // normal stays the raycast's surface normal for every cell.
                Vector3 worldPoint = position + rotation * localOffset;
                result.hitTargetMachineId = machineId;
                result.hitPoint = worldPoint;
                result.normal = hit.normal;
                result.targetType = targetType;
                results[i] = result;
            }
        }

        return hitCount;
    }

    public struct ScanContext
    {
        public GameObjectMap EntityLookup;
        public ITargetRegistry TeamRelations;
        public ParentChildIndex MachineRegistry;
        public MachineRegistry DamageProfiles;
        public string ShieldTag;
        public int OwnerMachineId;
        public bool IsPrimaryPass;

        /// <summary>
        /// Only these three fields change; the lookup and registry references must be assigned
        /// separately before scanning.
        /// </summary>
        public void Set(int ownerMachineId, bool isPrimaryPass, string shieldTag)
        {
            OwnerMachineId = ownerMachineId;
            IsPrimaryPass = isPrimaryPass;
            ShieldTag = shieldTag;
        }
    }

    /// <summary>
    /// Range is the cast distance. ScanInternal starts its backward cast at Origin + Direction *
    /// Range, so Direction should have unit length.
    /// </summary>
    public struct ScanRay
    {
        public Vector3 Origin;
        public Vector3 Direction;
        public float Range;
    }
}
