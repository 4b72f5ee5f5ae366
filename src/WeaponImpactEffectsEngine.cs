using System.Collections.Generic;
using Fabric;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

abstract class WeaponImpactEffectsEngine : INodesEngine, IWaitForFrameworkDestruction
{
    protected WeaponImpactEffectsEngine(HitInfoSubject hitInfoSubject)
    {
        _hitInfoSubject = hitInfoSubject;
        _hitInfoSubject.AddAction(OnRemoteHit);
        _makeAudioHost = () => Pool.AddRecycleOnDisableForAudio();
    }

    [Inject]
    internal GameObjectPool Pool { get; private set; }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        _hitInfoSubject.RemoveAction(OnRemoteHit);
    }

    public abstract System.Type[] AcceptedNodes();

    public abstract void Add(INode node);

    public abstract void Remove(INode node);

    protected void AddWeapon(WeaponShootingNode weapon)
    {
        _weapons[weapon.itemDescriptorComponent.itemDescriptor] = weapon.transformComponent.T.gameObject;
    }

    protected void RemoveWeapon(WeaponShootingNode weapon)
    {
        _weapons.Remove(weapon.itemDescriptorComponent.itemDescriptor);
    }

    protected void AddProjectile(int id, IProjectileOwnerComponent owner, IHitSomethingComponent hitSomething)
    {
        if (owner != null && (owner.ownedByMe || owner.isAi))
        {
            Subscribe(hitSomething);
            _subscribed.Add(id);
        }
    }

    protected void RemoveProjectile(int id, IHitSomethingComponent hitSomething)
    {
        if (_subscribed.Remove(id))
        {
            Unsubscribe(hitSomething);
        }
    }

    protected void Subscribe(IHitSomethingComponent hitSomething)
    {
        hitSomething.hitEnemy.subscribers += OnHit;
        hitSomething.hitShield.subscribers += OnHit;
        hitSomething.hitSelf.subscribers += OnHit;
        hitSomething.hitEnvironment.subscribers += OnHit;
        hitSomething.hitProtonium.subscribers += OnHit;
        hitSomething.hitFusionShield.subscribers += OnHit;
    }

    protected void Unsubscribe(IHitSomethingComponent hitSomething)
    {
        hitSomething.hitEnemy.subscribers -= OnHit;
        hitSomething.hitShield.subscribers -= OnHit;
        hitSomething.hitSelf.subscribers -= OnHit;
        hitSomething.hitEnvironment.subscribers -= OnHit;
        hitSomething.hitProtonium.subscribers -= OnHit;
        hitSomething.hitFusionShield.subscribers -= OnHit;
    }

    protected void OnRemoteHit(ref HitInfo hit)
    {
        PlayImpact(hit);
    }

    void OnHit(IHitSomethingComponent hitSomething, HitInfo hit)
    {
        PlayImpact(hit);
    }

    void PlayImpact(HitInfo hit)
    {
        GameObject weapon;
        if (hit.itemDescriptor == null || !_weapons.TryGetValue(hit.itemDescriptor, out weapon) || weapon == null)
        {
            return;
        }

        GameObject prefab = null;
        string audioEvent = null;

        if (hit.hitSelf)
        {
            IProjectileEffectImpactSelfComponent impact = weapon.GetComponent<IProjectileEffectImpactSelfComponent>();
            if (impact != null)
            {
                prefab = impact.prefab;
                audioEvent = impact.audioEvent;
            }
        }
        else
        {
            switch (hit.targetType)
            {
                case TargetType.Player:
                    if (hit.hitElectroplate)
                    {
                        IProjectileEffectImpactShieldComponent impact = weapon.GetComponent<IProjectileEffectImpactShieldComponent>();
                        if (impact != null)
                        {
                            prefab = hit.isEnemy ? impact.prefab_E : impact.prefab;
                            audioEvent = hit.isEnemy && hit.targetIsMe ? impact.audioEventHitMe : impact.audioEvent;
                        }
                    }
                    else
                    {
                        IProjectileEffectImpactSuccessfulComponent impact = weapon.GetComponent<IProjectileEffectImpactSuccessfulComponent>();
                        if (impact != null)
                        {
                            prefab = hit.isEnemy ? impact.prefab_E : impact.prefab;
                            if (hit.shooterIsMe)
                            {
                                audioEvent = impact.audioEvent;
                            }
                            else
                            {
                                audioEvent = hit.isEnemy && hit.targetIsMe ? impact.audioEventHitMe : impact.audioEventEnemyHitOther;
                            }
                        }
                    }
                    break;
                case TargetType.Environment:
                    {
                        IProjectileEffectImpactEnvironmentComponent impact = weapon.GetComponent<IProjectileEffectImpactEnvironmentComponent>();
                        if (impact != null)
                        {
                            prefab = impact.prefab;
                            audioEvent = impact.audioEvent;
                        }
                    }
                    break;
                case TargetType.FusionShield:
                    {
                        IProjectileEffectImpactFusionShieldComponent impact = weapon.GetComponent<IProjectileEffectImpactFusionShieldComponent>();
                        if (impact != null)
                        {
                            prefab = hit.isEnemy ? impact.prefab_E : impact.prefab;
                            audioEvent = impact.audioEvent;
                        }
                    }
                    break;
                case TargetType.TeamBase:
                case TargetType.FusionTower:
                    {
                        IProjectileEffectImpactProtoniumComponent impact = weapon.GetComponent<IProjectileEffectImpactProtoniumComponent>();
                        if (impact != null)
                        {
                            prefab = hit.isEnemy ? impact.prefab_E : impact.prefab;
                        }
                    }
                    break;
            }
        }

        if (prefab != null)
        {
            GameObject effect = Pool.Use(prefab.name, () => Pool.AddRecycleOnDisableForParticles(prefab, true, true));
            effect.transform.position = hit.hitPos;
            effect.transform.rotation = hit.rotation;
            effect.SetActive(true);
        }

        if (hit.playSound && !string.IsNullOrEmpty(audioEvent))
        {
            GameObject audioHost = Pool.Use(1, _makeAudioHost);
            audioHost.transform.position = hit.hitPos;
            audioHost.SetActive(true);
            EventManager.Instance.PostEvent(audioEvent, EventAction.PlaySound, null, audioHost);
        }
    }

    readonly HashSet<int> _subscribed = new HashSet<int>();
    readonly HitInfoSubject _hitInfoSubject;
    readonly System.Func<GameObject> _makeAudioHost;
    protected readonly Dictionary<ItemDescriptor, GameObject> _weapons = new Dictionary<ItemDescriptor, GameObject>();
}
