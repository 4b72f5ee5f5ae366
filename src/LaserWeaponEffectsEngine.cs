/*
 * Spawns pooled particle and audio effects where laser shots land. Add keys each node by item
 * descriptor, fills object pools with prefabs chosen by the enemy flag and game mode, and, for
 * weapons owned locally or by AI, subscribes the per-kind impact handlers to the node's hit
 * component. Hits also arrive through the HitInfoSubject, where CreateAndPlayEffects routes them
 * by target type to the same handlers. Each handler stores its chosen prefab in a shared field and
 * then calls the pool, whose factory reads that field, so the store must come first. Pool must be
 * injected before Add runs.
 */
using System;
using System.Collections.Generic;
using Fabric;
using Simulation;
using UnityEngine;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Observer;
using Object = UnityEngine.Object;

sealed class LaserWeaponEffectsEngine : INodeEngine<INode>, INodesEngine, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Factories handed to the pool, built once so the same delegate instances are reused on every
    /// call.
    /// </summary>
    readonly Func<GameObject> makeAudioItem;
    readonly Func<GameObject> makeSuccessfulItem;
    readonly Func<GameObject> makeShieldItem;
    readonly Func<GameObject> makeSelfItem;
    readonly Func<GameObject> makeEnvItem;
    readonly Func<GameObject> makeProtoniumItem;
    readonly Func<GameObject> makeFusionShieldItem;
    /// <summary>
    /// Latest prefab per impact kind, written by CreatePools and the Increase methods just before a
    /// pool call whose factory instantiates it.
    /// </summary>
    GameObject successfulImpactPrefab;
    GameObject shieldImpactPrefab;
    GameObject selfImpactPrefab;
    GameObject environmentImpactPrefab;
    GameObject protoniumImpactPrefab;
    GameObject fusionShieldImpactPrefab;
    /// <summary>
    /// Source of HitInfo events, set only by the subject constructor and unsubscribed on framework
    /// destruction.
    /// </summary>
    HitInfoSubject hitSomething;
    
    /// <summary>
    /// Keyed by item descriptor; a later Add with the same descriptor replaces the earlier node.
    /// </summary>
    readonly Dictionary<ItemDescriptor, LaserWeaponEffectsNode> nodeMap = new Dictionary<ItemDescriptor, LaserWeaponEffectsNode>();
    
    public LaserWeaponEffectsEngine()
    {
        makeAudioItem = MakeAudioItem;
        // Each lambda reads its prefab field when the pool calls it, not here, so it builds
        // whichever prefab was stored last.
        makeEnvItem = () => Pool.AddRecycleOnDisableForParticles(environmentImpactPrefab, true, true);
        makeSuccessfulItem = () => Pool.AddRecycleOnDisableForParticles(successfulImpactPrefab, true, true);
        makeShieldItem = () => Pool.AddRecycleOnDisableForParticles(shieldImpactPrefab, true, true);
        makeSelfItem = () => Pool.AddRecycleOnDisableForParticles(selfImpactPrefab, true, true);
        makeProtoniumItem = MakeProtoniumItem;
        makeFusionShieldItem = () => Pool.AddRecycleOnDisableForParticles(fusionShieldImpactPrefab, true, true);
    }

    /// <summary>
    /// this() runs first so the factories exist before any hit can arrive through the subject.
    /// </summary>
    public LaserWeaponEffectsEngine(HitInfoSubject action) : this()
    {
        hitSomething = action;
        hitSomething.AddAction(CreateAndPlayEffects);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        hitSomething.RemoveAction(CreateAndPlayEffects);
    }

    [Inject]
    internal GameObjectPool Pool { get; private set; }

    /// <summary>
    /// Hits for descriptors never added are ignored, since every handler below looks its node up in
    /// nodeMap. For a player target, hitSelf wins over hitElectroplate, and only when both are
    /// false is it a normal hit. TeamBase and FusionTower share the protonium effect, and any other
    /// target type produces nothing. The component argument is passed as null because the handlers
    /// never read it.
    /// </summary>
    void CreateAndPlayEffects(ref HitInfo hit)
    {
        var itemDescriptor = hit.itemDescriptor;

        if (!nodeMap.ContainsKey(itemDescriptor))
        {
            return;
        }
        
        switch (hit.targetType)
        {
            case TargetType.Player:
                if(hit.hitSelf)
                    CreateImpactSelf(null, hit);
                else if(hit.hitElectroplate)
                    CreateImpacElectroplate(null, hit);
                else
                    CreateImpacHit(null, hit);
                break;
            case TargetType.Environment:
                CreateImpactEnvironment(null, hit);
                break;
            case TargetType.FusionShield:
                CreateImpactFusionShield(null, hit);
                break;
            case TargetType.TeamBase:
            case TargetType.FusionTower:
                CreateImpactProtonium(null, hit);
                break;
        }
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(LaserWeaponEffectsNode)};
    }

    /// <summary>
    /// Every node gets pools, but only weapons owned locally or by AI get the six impact handlers
    /// subscribed.
    /// </summary>
    public void Add(INode obj)
    {
        var node = (LaserWeaponEffectsNode)obj;
        nodeMap[node.itemDescriptorComponent.itemDescriptor] = node;
        
        CreatePools(node, node.ownerComponent.isEnemy);
        if (node.ownerComponent.weaponOwnedByMe || node.ownerComponent.ownedByAi)
        {
            var hitComponent = node.hitSomethingComponent;
            
            hitComponent.hitEnemy.subscribers += CreateImpacHit;
            hitComponent.hitShield.subscribers += CreateImpacElectroplate;
            hitComponent.hitSelf.subscribers += CreateImpactSelf;
            hitComponent.hitEnvironment.subscribers += CreateImpactEnvironment;
            hitComponent.hitProtonium.subscribers += CreateImpactProtonium;
            hitComponent.hitFusionShield.subscribers += CreateImpactFusionShield;
        }
    }

    /// <summary>
    /// Unsubscribes under the same ownership test Add used, so each += pairs with a -=.
    /// </summary>
    public void Remove(INode obj)
    {
        var node = (LaserWeaponEffectsNode)obj;

        if (node.ownerComponent.weaponOwnedByMe || node.ownerComponent.ownedByAi)
            
        {
            var hitComponent = node.hitSomethingComponent;
            
            hitComponent.hitEnemy.subscribers -= CreateImpacHit;
            hitComponent.hitShield.subscribers -= CreateImpacElectroplate;
            hitComponent.hitSelf.subscribers -= CreateImpactSelf;
            hitComponent.hitEnvironment.subscribers -= CreateImpactEnvironment;
            hitComponent.hitProtonium.subscribers -= CreateImpactProtonium;
            hitComponent.hitFusionShield.subscribers -= CreateImpactFusionShield;
        }
    }
    
    /// <summary>
    /// The protonium pool is filled only in Normal, Ranked and TeamDeathMatch, and before the AI
    /// check, so AI weapons get it too. Enemy weapons use the prefab_E variants, while environment
    /// and self have a single prefab. For example, an enemy player node in Ranked preallocates two
    /// protonium prefab_E items, two each of the success, shield and fusion shield prefab_E, two
    /// environment items, two self items and one audio item.
    /// </summary>
    void CreatePools(LaserWeaponEffectsNode node, bool isEnemy)
    {
        var gameMode = GameModeProvider.sin();

        if (gameMode == GameModeType.Normal || gameMode == GameModeType.Ranked || gameMode == GameModeType.TeamDeathMatch)
        {
            protoniumImpactPrefab = isEnemy ? node.impactProtonium.prefab_E : node.impactProtonium.prefab;

            Pool.Preallocate(protoniumImpactPrefab.name, 2, makeProtoniumItem);
        }
        
        
        if(isEnemy)
        {
            successfulImpactPrefab = node.impactSuccessful.prefab_E;
            shieldImpactPrefab = node.impactShield.prefab_E;
            fusionShieldImpactPrefab = node.impactFusionShield.prefab_E;
        }
        else
        {
            successfulImpactPrefab = node.impactSuccessful.prefab;
            shieldImpactPrefab = node.impactShield.prefab;
            fusionShieldImpactPrefab = node.impactFusionShield.prefab;
        }
        environmentImpactPrefab = node.impactEnvironment.prefab;
        selfImpactPrefab = node.impactSelf.prefab;

        // AI-owned weapons stop here with their prefab fields set but nothing else preallocated.
        if (node.ownerComponent.ownedByAi) return;
        Pool.Preallocate(successfulImpactPrefab.name, 2, makeSuccessfulItem);
        Pool.Preallocate(shieldImpactPrefab.name, 2, makeShieldItem);
        Pool.Preallocate(fusionShieldImpactPrefab.name, 2, makeFusionShieldItem);
        Pool.Preallocate(environmentImpactPrefab.name, 2, makeEnvItem);
        Pool.Preallocate(selfImpactPrefab.name, 2, makeSelfItem);

        // Audio items sit under the integer key 1, the same key PlayImpactSound draws from.
        Pool.Preallocate(1, 1, makeAudioItem);
    }

    /// <summary>
    /// The sound depends on who fired. If the shooter is me it plays audioEvent. If an enemy hits
    /// me it plays audioEventHitMe. If an enemy hits someone else it plays audioEventEnemyHitOther.
    /// A friendly shot at another player takes this last branch too, because isEnemy is false. The
    /// nodeMap indexer throws if the descriptor was never added.
    /// </summary>
    void CreateImpacHit(IHitSomethingComponent comp, HitInfo hit)
    {
        var node = nodeMap[hit.itemDescriptor];
        var isEnemy = hit.isEnemy;
        var value = isEnemy ? node.impactSuccessful.prefab_E : node.impactSuccessful.prefab;

        var successfulImpactGameObject = IncreaseImpactSuccessful(value);
        
        SetImpactEffect(successfulImpactGameObject, hit.hitPos, hit.rotation);

        if (hit.playSound)
        {
            if (hit.shooterIsMe)
            {
                PlayImpactSound(node.impactSuccessful.audioEvent, hit.hitPos);
            }
            else
            {
                if (isEnemy && hit.targetIsMe)
                {
                    PlayImpactSound(node.impactSuccessful.audioEventHitMe, hit.hitPos);
                }
                else
                {
                    PlayImpactSound(node.impactSuccessful.audioEventEnemyHitOther, hit.hitPos);
                }
            }
        }
    }
    
    void CreateImpacElectroplate(IHitSomethingComponent comp, HitInfo hit)
    {
        var node = nodeMap[hit.itemDescriptor];
        var isEnemy = hit.isEnemy;
        var value = isEnemy ? node.impactShield.prefab_E : node.impactShield.prefab;

        var shieldImpactGameObject = IncreaseImpactShield(value);
        
        SetImpactEffect(shieldImpactGameObject, hit.hitPos, hit.rotation);

        if (hit.playSound)
        {
            // Only an enemy shot landing on me takes the hit-me sound, and every other shield hit
            // uses audioEvent.
            var id = isEnemy && hit.targetIsMe
                ? node.impactShield.audioEventHitMe
                : node.impactShield.audioEvent;

            PlayImpactSound(id, hit.hitPos);
        }
    }

    /// <summary>
    /// Self hits have no enemy variant, so the prefab does not depend on hit.isEnemy.
    /// </summary>
    void CreateImpactSelf(IHitSomethingComponent comp, HitInfo hit)
    {
        var node = nodeMap[hit.itemDescriptor];
        var value = node.impactSelf.prefab;

        var gameObject = IncreaseImpactSelf(value);
        
        SetImpactEffect(gameObject, hit.hitPos, hit.rotation);

        if (hit.playSound)
        {
            var id = node.impactSelf.audioEvent;

            PlayImpactSound(id, hit.hitPos);
        }
    }

    void CreateImpactEnvironment(IHitSomethingComponent comp, HitInfo hit)
    {
        var node = nodeMap[hit.itemDescriptor];
        var value = node.impactEnvironment.prefab;

        var gameObject = IncreaseImpactEnvironment(value);
        
        SetImpactEffect(gameObject, hit.hitPos, hit.rotation);

        if (hit.playSound)
        {
            var id = node.impactEnvironment.audioEvent;

            PlayImpactSound(id, hit.hitPos);
        }
    }

    /// <summary>
    /// Protonium impacts show only a particle effect and never play a sound.
    /// </summary>
    void CreateImpactProtonium(IHitSomethingComponent comp, HitInfo hit)
    {
        var node = nodeMap[hit.itemDescriptor];
        var isEnemy = hit.isEnemy;
        var value = isEnemy ? node.impactProtonium.prefab_E : node.impactProtonium.prefab;

        var impactProtonium = IncreaseImpactProtonium(value);
        
        SetImpactEffect(impactProtonium, hit.hitPos, hit.rotation);
    }

    void CreateImpactFusionShield(IHitSomethingComponent comp, HitInfo hit)
    {
        var node = nodeMap[hit.itemDescriptor];
        var isEnemy = hit.isEnemy;
        var value = isEnemy ? node.impactFusionShield.prefab_E : node.impactFusionShield.prefab;

        var shieldImpactGameObject = IncreaseImpactFusionShield(value);
        
        SetImpactEffect(shieldImpactGameObject, hit.hitPos, hit.rotation);

        if (hit.playSound)
        {
            var id = node.impactFusionShield.audioEvent;

            PlayImpactSound(id, hit.hitPos);
        }
    }
    
    /// <summary>
    /// A null effect is skipped. The object is activated, then placed and rotated.
    /// </summary>
    void SetImpactEffect(GameObject effect, Vector3 position, Quaternion rotation)
    {
        if (effect != null)
        {
            effect.SetActive(true);
            effect.transform.position = position;
            effect.transform.rotation = rotation;
        }
    }

    /// <summary>
    /// A null or empty event name returns before taking an audio object from the pool. Otherwise a
    /// pooled audio object is moved to pos, and the Fabric PlaySound event is posted on it.
    /// </summary>
    void PlayImpactSound(string eventName, Vector3 pos)
    {
        if (string.IsNullOrEmpty(eventName))
            return;

        var gameObject = Pool.Use(1, makeAudioItem);
        gameObject.SetActive(true);
        gameObject.transform.position = pos;
        
        EventManager.Instance.PostEvent(eventName, EventAction.PlaySound, null, gameObject);
    }

    GameObject IncreaseImpactShield(GameObject go)
    {
        // The field must be set before Use, because makeShieldItem reads it if the pool has to
        // build a new instance. The other Increase methods follow the same order.
        shieldImpactPrefab = go;
        return Pool.Use(shieldImpactPrefab.name, makeShieldItem);
    }

    GameObject IncreaseImpactSuccessful(GameObject go)
    {
        successfulImpactPrefab = go;
        return Pool.Use(successfulImpactPrefab.name, makeSuccessfulItem);
    }
    
    GameObject IncreaseImpactEnvironment(GameObject go)
    {
        environmentImpactPrefab = go;
        return Pool.Use(environmentImpactPrefab.name, makeEnvItem);
    }

    GameObject IncreaseImpactSelf(GameObject go)
    {
        selfImpactPrefab = go;
        return Pool.Use(selfImpactPrefab.name, makeSelfItem);
    }

    GameObject IncreaseImpactProtonium(GameObject go)
    {
        protoniumImpactPrefab = go;
        return Pool.Use(protoniumImpactPrefab.name, makeProtoniumItem);
    }

    GameObject IncreaseImpactFusionShield(GameObject go)
    {
        fusionShieldImpactPrefab = go;
        return Pool.Use(fusionShieldImpactPrefab.name, makeFusionShieldItem);
    }

    GameObject MakeAudioItem()
    {
        return Pool.AddRecycleOnDisableForAudio();
    }

    /// <summary>
    /// Reads protoniumImpactPrefab when called, like the lambdas built in the constructor.
    /// </summary>
    GameObject MakeProtoniumItem()
    {
        return Pool.AddRecycleOnDisableForParticles(protoniumImpactPrefab, true, true);
    }
}
