using UnityEngine;

namespace Simulation
{
    internal class OwnedItemMonoBehaviour : MonoBehaviour, IWeaponOwnerComponent, IItemDescriptorComponent
    {
        private int _ownerId;
        private int _ownerTeam;
        private int _machineId;
        private bool _weaponOwnedByMe;
        private bool _isEnemy;
        private bool _ownedByAi;
        private ItemDescriptor _itemDescriptor;

        public int ownerId { get { return _ownerId; } }

        public int ownerTeam { get { return _ownerTeam; } }

        public int machineId { get { return _machineId; } }

        public bool weaponOwnedByMe { get { return _weaponOwnedByMe; } }

        public bool isEnemy { get { return _isEnemy; } }

        public bool ownedByAi { get { return _ownedByAi; } }

        public ItemDescriptor itemDescriptor { get { return _itemDescriptor; } }

        internal void SetOwner(int ownerId, int ownerTeam, int machineId, bool weaponOwnedByMe, bool isEnemy, bool ownedByAi)
        {
            _ownerId = ownerId;
            _ownerTeam = ownerTeam;
            _machineId = machineId;
            _weaponOwnedByMe = weaponOwnedByMe;
            _isEnemy = isEnemy;
            _ownedByAi = ownedByAi;
        }

        protected void SetItemDescriptor(ItemDescriptor itemDescriptor)
        {
            _itemDescriptor = itemDescriptor;
        }
    }
}
