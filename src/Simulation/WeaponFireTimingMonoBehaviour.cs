using UnityEngine;

namespace Simulation
{
    internal sealed class WeaponFireTimingMonoBehaviour : MonoBehaviour, IFireTimingComponent, IWeaponCooldownComponent, IWeaponFireCostComponent, IMisfireComponent, IFireOrderComponent
    {
        private Dispatcher<IFireTimingComponent, ItemDescriptor> _timingsLoaded;
        private Dispatcher<IMisfireComponent, int> _weaponMisfired;
        private Dispatcher<IWeaponOwnerComponent, int> _nextElegibleWeaponToFire;

        public float delayBetweenShots { get; set; }
        public float[] groupFirePeriod { get; set; }
        public Dispatcher<IFireTimingComponent, ItemDescriptor> timingsLoaded { get { return _timingsLoaded; } }

        public float weaponCooldown { get; set; }

        public float weaponFireCost { get; set; }

        public float coolDownPenalty { get; set; }
        public float misfireDebuffDuration { get; set; }
        public int misfireDebuffMaxStacks { get; set; }
        public Dispatcher<IMisfireComponent, int> weaponMisfired { get { return _weaponMisfired; } }

        public Dispatcher<IWeaponOwnerComponent, int> nextElegibleWeaponToFire { get { return _nextElegibleWeaponToFire; } }

        private void Awake()
        {
            _timingsLoaded = new Dispatcher<IFireTimingComponent, ItemDescriptor>(this);
            _weaponMisfired = new Dispatcher<IMisfireComponent, int>(this);
            _nextElegibleWeaponToFire = new Dispatcher<IWeaponOwnerComponent, int>(GetComponent<IWeaponOwnerComponent>());
        }
    }
}
