namespace Simulation
{
    internal class BaseWeaponMonoBehaviour : OwnedItemMonoBehaviour
    {
        private Byte3 _gridPos;

        public Byte3 gridPos { get { return _gridPos; } }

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
