using System.Collections.Generic;

namespace Services
{
    internal class WeaponOrder
    {
        public const int MAX_WEAPON_CATEGORY_PER_MACHINE = 3;

        protected readonly List<int> _order;

        public WeaponOrder(int[] order)
        {
            _order = new List<int>(order);
        }

        public int Count()
        {
            return _order.Count;
        }

        public int GetItemDescriptorKeyByIndex(int index)
        {
            return _order[index];
        }
    }
}
