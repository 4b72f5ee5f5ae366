using UnityEngine;

namespace Simulation
{
    internal sealed class WeaponImpactEffectsMonoBehaviour : MonoBehaviour, IProjectileEffectImpactEnvironmentComponent, IProjectileEffectImpactFusionShieldComponent, IProjectileEffectImpactProtoniumComponent, IProjectileEffectImpactSelfComponent, IProjectileEffectImpactShieldComponent, IProjectileEffectImpactSuccessfulComponent, IHitSomethingComponent
    {
        public GameObject environmentImpact;
        public string environmentImpactAudio;
        public GameObject fusionShieldImpact;
        public GameObject fusionShieldImpactEnemy;
        public string fusionShieldImpactAudio;
        public GameObject protoniumImpact;
        public GameObject protoniumImpactEnemy;
        public GameObject selfImpact;
        public string selfImpactAudio;
        public GameObject shieldImpact;
        public GameObject shieldImpactEnemy;
        public string shieldImpactAudio;
        public string shieldImpactAudioHitMe;
        public GameObject successfulImpact;
        public GameObject successfulImpactEnemy;
        public string successfulImpactAudio;
        public string successfulImpactAudioHitMe;
        public string successfulImpactAudioEnemyHitOther;

        private Dispatcher<IHitSomethingComponent, HitInfo> _hitEnemy;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitEnemySplash;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitAlly;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitSelf;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitShield;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitFusionShield;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitProtonium;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitEnvironment;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitSecondaryImpact;

        GameObject IProjectileEffectImpactEnvironmentComponent.prefab { get { return environmentImpact; } }
        string IProjectileEffectImpactEnvironmentComponent.audioEvent { get { return environmentImpactAudio; } }

        GameObject IProjectileEffectImpactFusionShieldComponent.prefab { get { return fusionShieldImpact; } }
        GameObject IProjectileEffectImpactFusionShieldComponent.prefab_E { get { return fusionShieldImpactEnemy; } }
        string IProjectileEffectImpactFusionShieldComponent.audioEvent { get { return fusionShieldImpactAudio; } }

        GameObject IProjectileEffectImpactProtoniumComponent.prefab { get { return protoniumImpact; } }
        GameObject IProjectileEffectImpactProtoniumComponent.prefab_E { get { return protoniumImpactEnemy; } }

        GameObject IProjectileEffectImpactSelfComponent.prefab { get { return selfImpact; } }
        string IProjectileEffectImpactSelfComponent.audioEvent { get { return selfImpactAudio; } }

        GameObject IProjectileEffectImpactShieldComponent.prefab { get { return shieldImpact; } }
        GameObject IProjectileEffectImpactShieldComponent.prefab_E { get { return shieldImpactEnemy; } }
        string IProjectileEffectImpactShieldComponent.audioEvent { get { return shieldImpactAudio; } }
        string IProjectileEffectImpactShieldComponent.audioEventHitMe { get { return shieldImpactAudioHitMe; } }

        GameObject IProjectileEffectImpactSuccessfulComponent.prefab { get { return successfulImpact; } }
        GameObject IProjectileEffectImpactSuccessfulComponent.prefab_E { get { return successfulImpactEnemy; } }
        string IProjectileEffectImpactSuccessfulComponent.audioEvent { get { return successfulImpactAudio; } }
        string IProjectileEffectImpactSuccessfulComponent.audioEventHitMe { get { return successfulImpactAudioHitMe; } }
        string IProjectileEffectImpactSuccessfulComponent.audioEventEnemyHitOther { get { return successfulImpactAudioEnemyHitOther; } }

        public Dispatcher<IHitSomethingComponent, HitInfo> hitEnemy { get { return _hitEnemy; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitEnemySplash { get { return _hitEnemySplash; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitAlly { get { return _hitAlly; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitSelf { get { return _hitSelf; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitShield { get { return _hitShield; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitFusionShield { get { return _hitFusionShield; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitProtonium { get { return _hitProtonium; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitEnvironment { get { return _hitEnvironment; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitSecondaryImpact { get { return _hitSecondaryImpact; } }

        private void Awake()
        {
            _hitEnemy = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitEnemySplash = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitAlly = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitSelf = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitShield = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitFusionShield = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitProtonium = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitEnvironment = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
            _hitSecondaryImpact = new Dispatcher<IHitSomethingComponent, HitInfo>(this);
        }
    }
}
