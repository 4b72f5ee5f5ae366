/*
 * Declares the Ion Distorter's projectile node with its cone and collision components, its
 * shooting node with animation, accuracy and projectile settings components, and a pool type that
 * reuses its projectile MonoBehaviours.
 */
using UnityEngine;
using Svelto.ES;
using Simulation.Hardware.Weapons.IonDistorter;

namespace Simulation
{
    public sealed class IonDistorterProjectileNode : ProjectileNode
    {
        public IIonDistorterProjectileConeComponent coneComponent;
        public IIonDistorterCollisonComponent collisionComponent;
    }

    public class IonDistorterProjectileObjectPool : ObjectPool<IonDistorterProjectileMonoBehaviour> {}

    public sealed class IonDistorterShootingNode : WeaponShootingNode
    {
        public IWeaponAnimationComponent animationComponent;
        public IWeaponAccuracyStatsComponent accuracyStats;
        public IIonDistorterProjectileSettingsComponent projectileSettingsComponent;
    }
}
