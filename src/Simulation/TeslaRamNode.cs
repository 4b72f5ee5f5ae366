using Svelto.ES;

namespace Simulation
{
    public sealed class TeslaRamNode : NodeWithID
    {
        public ITransformComponent transformComponent;
        public IItemDescriptorComponent itemDescriptorComponent;
        public IWeaponOwnerComponent weaponOwnerComponent;
        public IWeaponActiveComponent weaponActiveComponent;
        public IShootingComponent shootingComponent;
        public ICubePositionComponent cubePositionComponent;
        public ICameraShakeComponent cameraShakeComponent;
        public IProjectileDamageStatsComponent damageStatsComponent;
        public ITeslaEffectComponent effectComponent;
        public IInitialTeslaPositionComponent teslaPosComponent;
        public ITeslaTargetComponent teslaTargetComponent;
        public IWeaponFireCostComponent weaponFireCostComponent;
        public IHitSomethingComponent hitSomethingComponent;
    }
}
