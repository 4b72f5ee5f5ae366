using UnityEngine;

namespace Simulation
{
    internal sealed class ShieldEntity : MonoBehaviour, IShieldLifetimeComponent, MovementComponent, SteeringComponent, HealthComponent, SpeedComponent, TargetingComponent, InputComponent, RechargeTimer
    {
        [SerializeField] private float discShieldGroundOffset;
        [SerializeField] private float expiryWarningTime;
        [SerializeField] private float shieldRechargeTime;

        private int _ownerId;
        private bool _playerView;
        private bool _ownedByLocalPlayer;
        private bool _justSpawned;
        private float _lifetime;
        private float _activationTime;
        private bool _shieldActive;
        private float _recharge;
        private Dispatcher<HealthComponent, int> _onShieldActivated;
        private Dispatcher<HealthComponent, int> _onShieldExpiring;
        private Dispatcher<HealthComponent, int> _onShieldDeactivated;

        public int ownerId { get { return _ownerId; } }
        public bool playerView { get { return _playerView; } }
        public bool ownedByLocalPlayer { get { return _ownedByLocalPlayer; } }
        public bool justSpawned { get { return _justSpawned; } }

        void Awake()
        {
            _onShieldActivated = new Dispatcher<HealthComponent, int>(this);
            _onShieldExpiring = new Dispatcher<HealthComponent, int>(this);
            _onShieldDeactivated = new Dispatcher<HealthComponent, int>(this);
        }

        public void SetOwnership(int player, bool playerView, bool ownedByLocalPlayer)
        {
            _ownerId = player;
            _playerView = playerView;
            _ownedByLocalPlayer = ownedByLocalPlayer;
        }

        public void SetJustSpawned(bool value)
        {
            _justSpawned = value;
            if (value)
            {
                _shieldActive = true;
            }
        }

        public float GetDiscShieldGroundOffset()
        {
            return discShieldGroundOffset;
        }

        void IShieldLifetimeComponent.SetLifetime(float lifetime)
        {
            _lifetime = lifetime;
        }

        float IShieldLifetimeComponent.GetLifetime()
        {
            return _lifetime;
        }

        bool MovementComponent.isLocal { get { return _ownedByLocalPlayer; } }

        bool SteeringComponent.activationRequested { get { return _justSpawned; } set { _justSpawned = value; } }

        float HealthComponent.warningTime { get { return expiryWarningTime; } }

        float HealthComponent.rechargeTime { get { return shieldRechargeTime; } }

        Dispatcher<HealthComponent, int> HealthComponent.onShieldActivated { get { return _onShieldActivated; } }

        Dispatcher<HealthComponent, int> HealthComponent.onShieldExpiring { get { return _onShieldExpiring; } }

        Dispatcher<HealthComponent, int> HealthComponent.onShieldDeactivated { get { return _onShieldDeactivated; } }

        float SpeedComponent.activationTime { get { return _activationTime; } set { _activationTime = value; } }

        bool TargetingComponent.shieldActive { get { return _shieldActive; } set { _shieldActive = value; } }

        ShieldEntity TargetingComponent.shieldEntity { get { return this; } }

        float InputComponent.activeDuration { get { return _lifetime; } }

        float RechargeTimer.GetValue()
        {
            return _recharge;
        }

        void RechargeTimer.SetValue(float value)
        {
            _recharge = value;
        }
    }
}
