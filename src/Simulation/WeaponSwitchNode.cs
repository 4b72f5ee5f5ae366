using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponSwitchNode : NodeWithID
    {
        public IItemDescriptorComponent itemDescriptorComponent;
        public IWeaponOwnerComponent weaponOwnerComponent;
        public IWeaponActiveComponent weaponActiveComponent;
    }
}
