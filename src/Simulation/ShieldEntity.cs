using UnityEngine;

namespace Simulation
{
    internal sealed class ShieldEntity : MonoBehaviour, IShieldLifetimeComponent
    {
        [SerializeField] private float discShieldGroundOffset;

        private int _ownerId;
        private bool _playerView;
        private bool _ownedByLocalPlayer;
        private bool _justSpawned;
        private float _lifetime;

        public int ownerId { get { return _ownerId; } }
        public bool playerView { get { return _playerView; } }
        public bool ownedByLocalPlayer { get { return _ownedByLocalPlayer; } }
        public bool justSpawned { get { return _justSpawned; } }

        public void SetOwnership(int player, bool playerView, bool ownedByLocalPlayer)
        {
            _ownerId = player;
            _playerView = playerView;
            _ownedByLocalPlayer = ownedByLocalPlayer;
        }

        public void SetJustSpawned(bool value)
        {
            _justSpawned = value;
        }

        public float GetDiscShieldGroundOffset()
        {
            return discShieldGroundOffset;
        }

        void IShieldLifetimeComponent.__n4073fd42aca54e0497e1e98c(float lifetime)
        {
            _lifetime = lifetime;
        }

        float IShieldLifetimeComponent.__n5bef2e630d26ca29beed37c4()
        {
            return _lifetime;
        }
    }
}
