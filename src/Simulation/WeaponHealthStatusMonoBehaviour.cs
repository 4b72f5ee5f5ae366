using UnityEngine;

namespace Simulation
{
    internal sealed class WeaponHealthStatusMonoBehaviour : MonoBehaviour, IWeaponHealthStatusComponent
    {
        private bool _isDestroyed;
        private Dispatcher<IWeaponHealthStatusComponent, int> _weaponDestroyed;
        private Dispatcher<IWeaponHealthStatusComponent, int> _weaponEnabled;

        public bool isDestroyed { get { return _isDestroyed; } }
        public Dispatcher<IWeaponHealthStatusComponent, int> weaponDestroyed { get { return _weaponDestroyed; } }
        public Dispatcher<IWeaponHealthStatusComponent, int> weaponEnabled { get { return _weaponEnabled; } }

        private void Awake()
        {
            _weaponDestroyed = new Dispatcher<IWeaponHealthStatusComponent, int>(this);
            _weaponEnabled = new Dispatcher<IWeaponHealthStatusComponent, int>(this);
        }

        private void OnEnable()
        {
            if (_isDestroyed)
            {
                _isDestroyed = false;
                int id = gameObject.GetInstanceID();
                _weaponEnabled.Dispatch(ref id);
            }
        }

        private void OnDisable()
        {
            _isDestroyed = true;
            int id = gameObject.GetInstanceID();
            _weaponDestroyed.Dispatch(ref id);
        }
    }
}
