using Svelto.ES;

namespace Simulation
{
    public class LoadWeaponStatsNode : NodeWithID
    {
        public IItemDescriptorComponent itemDescriptorComponent;
        public IWeaponCategoryComponent itemCategory;
        public IWeaponFireCostComponent weaponFireCostComponent;
        public IFireTimingComponent fireTimingStats;
        public IMisfireComponent weaponMisfireComponent;
    }
}
