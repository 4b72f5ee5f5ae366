using System.Collections.Generic;
using UnityEngine;

namespace Simulation
{
    internal sealed class WeaponShootingMonoBehaviour : MonoBehaviour, IShootingComponent, IProjectileCreationComponent, IPlayAfterEffectsComponent, IWeaponMuzzleFlash
    {
        public GameObject muzzleFlash;
        public GameObject muzzleFlashEnemy;
        public List<Transform> muzzles = new List<Transform>();

        private Dispatcher<IShootingComponent, int> _shotIsGoingToBeFired;
        private Dispatcher<IShootingComponent, int> _shotIsReadyToFire;
        private Dispatcher<IProjectileCreationComponent, int> _createProjectile;
        private Dispatcher<IPlayAfterEffectsComponent, int> _applyRecoil;
        private Dispatcher<IPlayAfterEffectsComponent, int> _applyCamShake;
        private Dispatcher<IPlayAfterEffectsComponent, int> _playMuzzleFlash;
        private Dispatcher<IPlayAfterEffectsComponent, int> _playFiringSound;

        public Dispatcher<IShootingComponent, int> shotIsGoingToBeFired { get { return _shotIsGoingToBeFired; } }
        public Dispatcher<IShootingComponent, int> shotIsReadyToFire { get { return _shotIsReadyToFire; } }
        public bool justFired { get; set; }
        public float lastFireTime { get; set; }

        public Dispatcher<IProjectileCreationComponent, int> createProjectile { get { return _createProjectile; } }
        public Vector3 launchDirection { get; set; }

        public Dispatcher<IPlayAfterEffectsComponent, int> applyRecoil { get { return _applyRecoil; } }
        public Dispatcher<IPlayAfterEffectsComponent, int> applyCamShake { get { return _applyCamShake; } }
        public Dispatcher<IPlayAfterEffectsComponent, int> playMuzzleFlash { get { return _playMuzzleFlash; } }
        public Dispatcher<IPlayAfterEffectsComponent, int> playFiringSound { get { return _playFiringSound; } }

        public GameObject muzzleFlashPrefab { get { return muzzleFlash; } }
        public GameObject muzzleFlashPrefabEnemy { get { return muzzleFlashEnemy; } }
        public List<Transform> muzzleFlashLocations { get { return muzzles; } }
        public int activeMuzzleFlash { get; set; }

        private void Awake()
        {
            _shotIsGoingToBeFired = new Dispatcher<IShootingComponent, int>(this);
            _shotIsReadyToFire = new Dispatcher<IShootingComponent, int>(this);
            _createProjectile = new Dispatcher<IProjectileCreationComponent, int>(this);
            _applyRecoil = new Dispatcher<IPlayAfterEffectsComponent, int>(this);
            _applyCamShake = new Dispatcher<IPlayAfterEffectsComponent, int>(this);
            _playMuzzleFlash = new Dispatcher<IPlayAfterEffectsComponent, int>(this);
            _playFiringSound = new Dispatcher<IPlayAfterEffectsComponent, int>(this);
        }
    }
}
