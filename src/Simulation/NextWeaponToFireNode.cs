using Svelto.ES;

namespace Simulation
{
    public sealed class NextWeaponToFireNode : NodeWithID
    {
        public IItemDescriptorComponent itemDescriptorComponent;
        public IWeaponOwnerComponent ownerComponent;
        public ICubePositionComponent cubePositionComponent;
        public IFireOrderComponent fireOrderComponent;
        public IMisfireComponent misfireComponent;
        public IShootingComponent shootingComponent;
    }
}
