using UnityEngine;

namespace Simulation
{
    internal class BaseModuleMonoBehaviour : OwnedItemMonoBehaviour, WeaponSlotInfo, INodeOwner
    {
        private Rigidbody _machineRigidbody;
        private bool _enabled;
        private readonly Dispatcher<WeaponSlotInfo, WeaponFireData2> _itemAdded;
        private readonly Dispatcher<WeaponSlotInfo, ItemCategory> _categoryOpened;
        private readonly Dispatcher<WeaponSlotInfo, ItemCategory> _categorySelected;
        private readonly Dispatcher<WeaponSlotInfo, ItemCategory> _categoryClosed;
        private readonly Dispatcher<INodeOwner, int> _enabledChanged;
        private readonly Dispatcher<INodeOwner, int> _levelChanged;

        public BaseModuleMonoBehaviour()
        {
            _itemAdded = new Dispatcher<WeaponSlotInfo, WeaponFireData2>(this);
            _categoryOpened = new Dispatcher<WeaponSlotInfo, ItemCategory>(this);
            _categorySelected = new Dispatcher<WeaponSlotInfo, ItemCategory>(this);
            _categoryClosed = new Dispatcher<WeaponSlotInfo, ItemCategory>(this);
            _enabledChanged = new Dispatcher<INodeOwner, int>(this);
            _levelChanged = new Dispatcher<INodeOwner, int>(this);
        }

        public Rigidbody machineRigidbody { get { return _machineRigidbody; } }

        internal void SetMachineRigidBody(Rigidbody machineRigidbody)
        {
            _machineRigidbody = machineRigidbody;
        }

        internal void SetModuleDescriptor(ItemDescriptor itemDescriptor)
        {
            SetItemDescriptor(itemDescriptor);
        }

        public Dispatcher<WeaponSlotInfo, WeaponFireData2> OnItemAdded() { return _itemAdded; }

        public Dispatcher<WeaponSlotInfo, ItemCategory> OnCategoryOpened() { return _categoryOpened; }

        public Dispatcher<WeaponSlotInfo, ItemCategory> OnCategorySelected() { return _categorySelected; }

        public Dispatcher<WeaponSlotInfo, ItemCategory> OnCategoryClosed() { return _categoryClosed; }

        public bool IsEnabled() { return _enabled; }

        public void SetEnabled(bool enabled) { _enabled = enabled; }

        public Dispatcher<INodeOwner, int> OnEnabledChanged() { return _enabledChanged; }

        public Dispatcher<INodeOwner, int> OnLevelChanged() { return _levelChanged; }
    }
}
