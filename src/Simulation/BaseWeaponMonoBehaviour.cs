using UnityEngine;

namespace Simulation
{
    internal class BaseWeaponMonoBehaviour : OwnedItemMonoBehaviour, ICubePositionComponent, IWeaponCategoryComponent
    {
        private Byte3 _gridPos;

        public Byte3 gridPos { get { return _gridPos; } }

        public Vector3 position { get { return transform.position; } }

        public ItemCategory itemCategory { get { return itemDescriptor.itemCategory; } }

        internal void SetGridPos(Byte3 gridPos)
        {
            _gridPos = gridPos;
        }

        internal void SetWeaponDescriptor(ItemDescriptor itemDescriptor)
        {
            SetItemDescriptor(itemDescriptor);
        }
    }
}
