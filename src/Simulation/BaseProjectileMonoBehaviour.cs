using UnityEngine;

namespace Simulation
{
    public abstract class BaseProjectileMonoBehaviour : MonoBehaviour, ITransformComponent, IItemDescriptorComponent, IWeaponIdComponent, IProjectileOwnerComponent, IProjectileMovementStatsComponent,
        IProjectileTimeComponent, IProjectileRangeComponent, IProjectileDamageStatsComponent, IProjectileAliveComponent, IProjectileStateComponent, IPredictedProjectilePositionComponent,
        IWeaponDamageComponent, IHitSomethingComponent
    {
        public float lifeTime = 5f;
        public int hitsPerShot = 1;

        private ItemDescriptor _itemDescriptor;
        private Dispatcher<IProjectileAliveComponent, int> _resetProjectile;
        private Dispatcher<IWeaponDamageComponent, int> _weaponDamage;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitEnemy;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitEnemySplash;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitAlly;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitSelf;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitShield;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitFusionShield;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitProtonium;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitEnvironment;
        private Dispatcher<IHitSomethingComponent, HitInfo> _hitSecondaryImpact;

        public Transform T { get { return transform; } }

        public ItemDescriptor itemDescriptor { get { return _itemDescriptor; } }

        public int weaponId { get; set; }

        public int ownerId { get; set; }
        public int ownerTeam { get; set; }
        public int machineId { get; set; }
        public bool isEnemy { get; set; }
        public bool isAi { get; set; }
        public bool ownedByMe { get; set; }
        public bool reportDamage { get; set; }

        public Vector3 startDirection { get; set; }
        public Vector3 startPosition { get; set; }
        public Vector3 startVelocity { get; set; }
        public float speed { get; set; }

        public float maxTime { get { return lifeTime; } set { lifeTime = value; } }
        public float startTime { get; set; }

        public float maxRange { get; set; }

        public int damage { get; set; }
        public float damageRatioPassedToChassis { get; set; }
        public float damageRatioConducted { get; set; }
        public float protoniumDamageScale { get; set; }
        public float damageBuff { get; set; }
        public float overclockBoost { get; set; }
        public float initialProtonivity { get; set; }
        public float shieldDamageScale { get; set; }

        public bool active { get; set; }
        public bool justFired { get; set; }
        public Dispatcher<IProjectileAliveComponent, int> resetProjectile { get { return _resetProjectile; } }

        public bool disabled { get; set; }

        public Vector3 currentPos { get; set; }
        public Vector3 nextPos { get; set; }

        HitResult[] IWeaponDamageComponent.hitResults { get; set; }
        public int numHits { get; set; }
        public int hitDepth { get { return hitsPerShot; } }
        public Dispatcher<IWeaponDamageComponent, int> weaponDamage { get { return _weaponDamage; } }

        public Dispatcher<IHitSomethingComponent, HitInfo> hitEnemy { get { return _hitEnemy; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitEnemySplash { get { return _hitEnemySplash; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitAlly { get { return _hitAlly; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitSelf { get { return _hitSelf; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitShield { get { return _hitShield; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitFusionShield { get { return _hitFusionShield; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitProtonium { get { return _hitProtonium; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitEnvironment { get { return _hitEnvironment; } }
        public Dispatcher<IHitSomethingComponent, HitInfo> hitSecondaryImpact { get { return _hitSecondaryImpact; } }

        internal void SetItemDescriptor(ItemDescriptor itemDescriptor)
        {
            _itemDescriptor = itemDescriptor;
        }

        protected virtual void Awake()
        {
            _resetProjectile = new Dispatcher<IProjectileAliveComponent, int>(this);
            _weaponDamage = new Dispatcher<IWeaponDamageComponent, int>(this);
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
