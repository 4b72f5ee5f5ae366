/*
 * Spawns pooled impact particles and sounds for plasma weapons. Add stores each weapon node by
 * item descriptor and preallocates its impact prefabs. For weapons owned by the local player or
 * AI, Add also wires the node's hit events to the Spawn handlers. Hits broadcast by the
 * HitInfoSubject reach the same handlers through OnHitSomething. Each handler picks the friendly
 * or enemy prefab, stores it in the matching field and asks the pool for an instance; the pool's
 * factory delegate reads that field if it must build one.
 */
using System.Collections.Generic;
using Fabric;
using Simulation;
using UnityEngine;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Observer;

sealed class PlasmaWeaponEffectsEngine : INodeEngine<INode>, INodesEngine, IWaitForFrameworkDestruction
{
    [Inject]
    internal GameObjectPool ObjectPool { get; private set; }

    /// <summary>
    /// Current prefab per impact kind; the factory delegates read these when invoked, so each must
    /// be set before the pool is asked for an instance.
    /// </summary>
    GameObject _impactSuccessfulPrefab;
    GameObject _impactShieldPrefab;
    GameObject _impactProtoniumPrefab;
    GameObject _impactSelfPrefab;
    GameObject _impactFusionShieldPrefab;
    GameObject _impactSecondaryPrefab;

    /// <summary>
    /// Hit broadcast source, subscribed to in the constructor that takes it.
    /// </summary>
    HitInfoSubject _observeHitInfo;

    /// <summary>
    /// Nodes keyed by item descriptor; every Spawn handler indexes this directly, so the descriptor
    /// must have been added, and re-adding one replaces it.
    /// </summary>
    readonly Dictionary<ItemDescriptor, PlasmaWeaponEffectsNode> _plasmaWeapons = new Dictionary<ItemDescriptor, PlasmaWeaponEffectsNode>();

    /// <summary>
    /// The lambdas capture this instance and read the prefab fields and ObjectPool when invoked,
    /// not when created.
    /// </summary>
    public PlasmaWeaponEffectsEngine()
    {
        _poolHostGOFunc = () => ObjectPool.AddRecycleOnDisableForAudio();

        _impactSuccessfulFunc = () => ObjectPool.AddRecycleOnDisableForParticles(_impactSuccessfulPrefab, true, true);
        _impactShieldFunc = () => ObjectPool.AddRecycleOnDisableForParticles(_impactShieldPrefab, true, true);
        _impactProtoniumFunc = () => ObjectPool.AddRecycleOnDisableForParticles(_impactProtoniumPrefab, true, true);
        _impactSelfFunc = () => ObjectPool.AddRecycleOnDisableForParticles(_impactSelfPrefab, true, true);
        _impactFusionShieldFunc = () => ObjectPool.AddRecycleOnDisableForParticles(_impactFusionShieldPrefab, true, true);
        _impactSecondaryFunc = () => ObjectPool.AddRecycleOnDisableForParticles(_impactSecondaryPrefab, true, true);
    }

    /// <summary>
    /// Chains to the parameterless constructor so the factory delegates exist before the subject
    /// can call OnHitSomething.
    /// </summary>
    public PlasmaWeaponEffectsEngine(HitInfoSubject observeHitInfo) : this()
    {
        _observeHitInfo = observeHitInfo;
        _observeHitInfo.AddAction(OnHitSomething);
    }

    /// <summary>
    /// Pairs with the subscription made in the constructor that takes the subject.
    /// </summary>
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        _observeHitInfo.RemoveAction(OnHitSomething);
    }

    /// <summary>
    /// Hits from unregistered descriptors are ignored. A player hit that is not a self hit always
    /// plays the successful impact, then the shield impact when hit is set or the secondary impact
    /// otherwise. A self hit plays only the self impact. Fusion shields add the fusion shield
    /// impact, team bases and fusion towers add protonium, and other target types do nothing.
    /// </summary>
    void OnHitSomething(ref HitInfo hitInfo)
    {
        ItemDescriptor hitInfoItemDescriptor = hitInfo.itemDescriptor;

        if (_plasmaWeapons.ContainsKey(hitInfoItemDescriptor))
            switch (hitInfo.targetType)
            {
                case TargetType.Player:
                    if (!hitInfo.hitSelf)
                    {
                        SpawnImpactSuccessful(null, hitInfo);

                        if (hitInfo.hit)
                            SpawnImpactShield(null, hitInfo);
                        else
                            SpawnImpactSecondary(null, hitInfo);
                    }
                    else
                        SpawnImpactSelf(null, hitInfo);
                    break;
                case TargetType.Environment:
                    SpawnImpactSuccessful(null, hitInfo);
                    break;
                case TargetType.FusionShield:
                    SpawnImpactSuccessful(null, hitInfo);
                    SpawnImpactFusionShield(null, hitInfo);
                    break;
                case TargetType.TeamBase:
                case TargetType.FusionTower:
                    SpawnImpactSuccessful(null, hitInfo);
                    SpawnImpactProtonium(null, hitInfo);
                    break;
            }
    }

    /// <summary>
    /// Limits this engine's Add and Remove to PlasmaWeaponEffectsNode.
    /// </summary>
    public System.Type[] AcceptedNodes()
    {
        return new[] { typeof(PlasmaWeaponEffectsNode) };
    }

    /// <summary>
    /// The enemy flag at registration only chooses which variants are preallocated; each spawn
    /// chooses again from the hit's isEnemy.
    /// </summary>
    public void Add(INode obj)
    {
        PlasmaWeaponEffectsNode node = obj as PlasmaWeaponEffectsNode;

        _plasmaWeapons[node.itemDescriptorComponent.itemDescriptor] = node;

        SetupPrefabs(node, node.ownerComponent.isEnemy);

        if (node.ownerComponent.weaponOwnedByMe || node.ownerComponent.ownedByAi)
        {
            var hitLocationComponent = node.hitSomethingComponent;

            hitLocationComponent.hitEnemy.subscribers += SpawnImpactSuccessful;
            hitLocationComponent.hitEnvironment.subscribers += SpawnImpactSuccessful;
            hitLocationComponent.hitShield.subscribers += SpawnImpactShield;
            hitLocationComponent.hitSelf.subscribers += SpawnImpactSelf;
            hitLocationComponent.hitProtonium.subscribers += SpawnImpactProtonium;
            hitLocationComponent.hitFusionShield.subscribers += SpawnImpactFusionShield;
            hitLocationComponent.hitSecondaryImpact.subscribers += SpawnImpactSecondary;
        }
    }

    /// <summary>
    /// Removes subscriptions under the same ownership test as Add; the node stays in the descriptor
    /// dictionary, so OnHitSomething still finds it.
    /// </summary>
    public void Remove(INode obj)
    {
        PlasmaWeaponEffectsNode node = obj as PlasmaWeaponEffectsNode;

        if (node.ownerComponent.weaponOwnedByMe || node.ownerComponent.ownedByAi)
        {
            var hitLocationComponent = node.hitSomethingComponent;

            hitLocationComponent.hitEnemy.subscribers -= SpawnImpactSuccessful;
            hitLocationComponent.hitEnvironment.subscribers -= SpawnImpactSuccessful;
            hitLocationComponent.hitShield.subscribers -= SpawnImpactShield;
            hitLocationComponent.hitSelf.subscribers -= SpawnImpactSelf;
            hitLocationComponent.hitProtonium.subscribers -= SpawnImpactProtonium;
            hitLocationComponent.hitFusionShield.subscribers -= SpawnImpactFusionShield;
            hitLocationComponent.hitSecondaryImpact.subscribers -= SpawnImpactSecondary;
        }
    }

    /// <summary>
    /// Preallocates one pooled instance per impact kind under the chosen prefab's name, plus one
    /// audio host under the key 1 that SpawnImpactSound uses. Each prefab field is set before its
    /// Preallocate so the delegate sees the intended variant.
    /// </summary>
    void SetupPrefabs(PlasmaWeaponEffectsNode node, bool enemy)
    {
        GameModeType currentGameMode = GameModeProvider.sin();

        // Protonium impacts are prepared only in Normal, Ranked and TeamDeathMatch modes.
        if (currentGameMode == GameModeType.Normal || currentGameMode == GameModeType.Ranked || currentGameMode == GameModeType.TeamDeathMatch)
        {
            _impactProtoniumPrefab = enemy ? node.impactProtonium.prefab_E : node.impactProtonium.prefab;

            ObjectPool.Preallocate(_impactProtoniumPrefab.name, 1, _impactProtoniumFunc);
        }

        if (enemy)
        {
            _impactSuccessfulPrefab = node.impactSuccessful.prefab_E;
            _impactShieldPrefab = node.impactShield.prefab_E;
            _impactFusionShieldPrefab = node.impactFusionShield.prefab_E;
            _impactSecondaryPrefab = node.impactSecondary.prefab_E;
        }
        else
        {
            _impactSuccessfulPrefab = node.impactSuccessful.prefab;
            _impactShieldPrefab = node.impactShield.prefab;
            _impactFusionShieldPrefab = node.impactFusionShield.prefab;
            _impactSecondaryPrefab = node.impactSecondary.prefab;
        }

        // The self impact has one prefab and no enemy variant.
        _impactSelfPrefab = node.impactSelf.prefab;

        ObjectPool.Preallocate(_impactSuccessfulPrefab.name, 1, _impactSuccessfulFunc);
        ObjectPool.Preallocate(_impactShieldPrefab.name, 1, _impactShieldFunc);
        ObjectPool.Preallocate(_impactFusionShieldPrefab.name, 1, _impactFusionShieldFunc);
        ObjectPool.Preallocate(_impactSecondaryPrefab.name, 1, _impactSecondaryFunc);
        ObjectPool.Preallocate(_impactSelfPrefab.name, 1, _impactSelfFunc);
        //Pool Impact audio
        ObjectPool.Preallocate(1, 1, _poolHostGOFunc);
    }

    /// <summary>
    /// The shooter hears audioEvent. Otherwise an enemy shot landing on the local player plays
    /// audioEventHitMe, and any other case plays audioEventEnemyHitOther. For example, an enemy
    /// hitting the local player's teammate has shooterIsMe and targetIsMe false, so
    /// audioEventEnemyHitOther plays.
    /// </summary>
    void SpawnImpactSuccessful(IHitSomethingComponent hitSomethingComponent, HitInfo hitInfo)
    {
        PlasmaWeaponEffectsNode node = _plasmaWeapons[hitInfo.itemDescriptor];

        _impactSuccessfulPrefab = hitInfo.isEnemy ? node.impactSuccessful.prefab_E : node.impactSuccessful.prefab;

        //Spawn impact prefabs
        ActivatePrefabAtPosition(SpawnImpactSuccessfulPrefab(_impactSuccessfulPrefab), hitInfo.hitPos, hitInfo.rotation);

        if (hitInfo.shooterIsMe)
        {
            SpawnImpactSound(node.impactSuccessful.audioEvent, hitInfo.hitPos);
        }
        else
        {
            if (hitInfo.isEnemy && hitInfo.targetIsMe)
            {
                SpawnImpactSound(node.impactSuccessful.audioEventHitMe, hitInfo.hitPos);
            }
            else
            {
                SpawnImpactSound(node.impactSuccessful.audioEventEnemyHitOther, hitInfo.hitPos);
            }
        }
    }

    /// <summary>
    /// Uses audioEventHitMe only when an enemy shot hits the local player, otherwise audioEvent.
    /// </summary>
    void SpawnImpactShield(IHitSomethingComponent hitSomethingComponent, HitInfo hitInfo)
    {
        PlasmaWeaponEffectsNode node = _plasmaWeapons[hitInfo.itemDescriptor];

        _impactShieldPrefab = hitInfo.isEnemy ? node.impactShield.prefab_E : node.impactShield.prefab;

        ActivatePrefabAtPosition(SpawnShieldPrefab(_impactShieldPrefab), hitInfo.hitPos, hitInfo.rotation);

        SpawnImpactSound((hitInfo.isEnemy && hitInfo.targetIsMe) ? node.impactShield.audioEventHitMe : node.impactShield.audioEvent,
            hitInfo.hitPos);
    }

    void SpawnImpactSelf(IHitSomethingComponent hitSomethingComponent, HitInfo hitInfo)
    {
        PlasmaWeaponEffectsNode node = _plasmaWeapons[hitInfo.itemDescriptor];

        _impactSelfPrefab = node.impactSelf.prefab;

        ActivatePrefabAtPosition(SpawnImpactSelfPrefab(_impactSelfPrefab), hitInfo.hitPos, hitInfo.rotation);

        SpawnImpactSound(node.impactSelf.audioEvent, hitInfo.hitPos);
    }

    /// <summary>
    /// Protonium and secondary impacts post no sound.
    /// </summary>
    void SpawnImpactProtonium(IHitSomethingComponent hitSomethingComponent, HitInfo hitInfo)
    {
        PlasmaWeaponEffectsNode node = _plasmaWeapons[hitInfo.itemDescriptor];

        _impactProtoniumPrefab = hitInfo.isEnemy ? node.impactProtonium.prefab_E : node.impactProtonium.prefab;

        ActivatePrefabAtPosition(SpawnImpactProtoniumPrefab(_impactProtoniumPrefab), hitInfo.hitPos, hitInfo.rotation);
    }

    void SpawnImpactFusionShield(IHitSomethingComponent hitSomethingComponent, HitInfo hitInfo)
    {
        PlasmaWeaponEffectsNode node = _plasmaWeapons[hitInfo.itemDescriptor];

        _impactFusionShieldPrefab = hitInfo.isEnemy ? node.impactFusionShield.prefab_E : node.impactFusionShield.prefab;

        ActivatePrefabAtPosition(SpawnImpactFusionShieldPrefab(_impactFusionShieldPrefab), hitInfo.hitPos, hitInfo.rotation);

        SpawnImpactSound(node.impactFusionShield.audioEvent, hitInfo.hitPos);
    }
    void SpawnImpactSecondary(IHitSomethingComponent hitSomethingComponent, HitInfo hitInfo)
    {
        PlasmaWeaponEffectsNode node = _plasmaWeapons[hitInfo.itemDescriptor];

        _impactSecondaryPrefab = hitInfo.isEnemy ? node.impactSecondary.prefab_E : node.impactSecondary.prefab;

        ActivatePrefabAtPosition(SpawnImpactSecondaryPrefab(_impactSecondaryPrefab), hitInfo.hitPos, hitInfo.rotation);
    }

    /// <summary>
    /// A null instance from the pool is skipped; otherwise it is activated, then placed at the hit
    /// point and rotation.
    /// </summary>
    void ActivatePrefabAtPosition(GameObject particlePrefab, Vector3 position, Quaternion rotation)
    {
        if (particlePrefab != null)
        {
            particlePrefab.SetActive(true);
            particlePrefab.transform.position = position;
            particlePrefab.transform.rotation = rotation;
        }
    }

    /// <summary>
    /// Null or empty event names post nothing and take no host. Otherwise a pooled audio host,
    /// keyed 1 as preallocated in SetupPrefabs, is moved to the hit point and the Fabric event
    /// plays on it.
    /// </summary>
    void SpawnImpactSound(string audioEvent, Vector3 position)
    {
        if (!string.IsNullOrEmpty(audioEvent))
        {
            GameObject audioObj = ObjectPool.Use(1, _poolHostGOFunc);
            audioObj.SetActive(true);
            audioObj.transform.position = position;

            EventManager.Instance.PostEvent(audioEvent, EventAction.PlaySound, null, audioObj);
        }
    }

    /// <summary>
    /// Stores the prefab before Use because the factory delegate reads this field if the pool must
    /// build a new instance; the other Spawn helpers below follow the same order.
    /// </summary>
    GameObject SpawnShieldPrefab(GameObject prefab)
    {
        _impactShieldPrefab = prefab;

        return ObjectPool.Use(_impactShieldPrefab.name, _impactShieldFunc);
    }

    GameObject SpawnImpactSuccessfulPrefab(GameObject prefab)
    {
        _impactSuccessfulPrefab = prefab;

        return ObjectPool.Use(_impactSuccessfulPrefab.name, _impactSuccessfulFunc);
    }

    GameObject SpawnImpactSelfPrefab(GameObject prefab)
    {
        _impactSelfPrefab = prefab;

        return ObjectPool.Use(_impactSelfPrefab.name, _impactSelfFunc);
    }

    GameObject SpawnImpactProtoniumPrefab(GameObject prefab)
    {
        _impactProtoniumPrefab = prefab;

        return ObjectPool.Use(_impactProtoniumPrefab.name, _impactProtoniumFunc);
    }

    GameObject SpawnImpactFusionShieldPrefab(GameObject prefab)
    {
        _impactFusionShieldPrefab = prefab;

        return ObjectPool.Use(_impactFusionShieldPrefab.name, _impactFusionShieldFunc);
    }

    GameObject SpawnImpactSecondaryPrefab(GameObject prefab)
    {
        _impactSecondaryPrefab = prefab;

        return ObjectPool.Use(_impactSecondaryPrefab.name, _impactSecondaryFunc);
    }

    /// <summary>
    /// Built once in the constructor and reused for every Preallocate and Use of their kind.
    /// </summary>
    readonly System.Func<GameObject> _poolHostGOFunc;
    readonly System.Func<GameObject> _impactSuccessfulFunc;
    readonly System.Func<GameObject> _impactShieldFunc;
    readonly System.Func<GameObject> _impactFusionShieldFunc;
    readonly System.Func<GameObject> _impactProtoniumFunc;
    readonly System.Func<GameObject> _impactSecondaryFunc;
    readonly System.Func<GameObject> _impactSelfFunc;
}
