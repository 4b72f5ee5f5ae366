/*
 * Holds one module's state and exposes it through several interfaces: owner data set once by
 * SetOwner, the item descriptor set by SetModuleDescriptor, fire and last-shot state,
 * alignment-rectifier activity and drain state. Awake creates the four dispatchers and marks them
 * ready. After that, each enable or disable of the game object updates the destroyed flag and
 * dispatches the object's instance id through the enabled or destroyed dispatcher. The
 * descriptor-based getters need SetModuleDescriptor to have run first.
 */
using UnityEngine;
using System;

namespace Simulation
{
    internal sealed class ModuleMonoBehaviour : BaseModuleMonoBehaviour, TeleportModuleItem, IAlignmentRectifierListener, IVolumeControl2, ITransformProvider, IItemDescriptorComponent, IWeaponHealthStatusComponent, IWeaponOwnerComponent, Svelto.ES.Legacy.IComponent
    {
        #region Events Handling

        /// <summary>
        /// Starts with an empty handler, so raising the event never meets a null delegate, even
        /// when nothing has subscribed.
        /// </summary>
        event Action<ItemCategory, int> _onModuleCanFire = (a, b) => { };

        void TeleportModuleItem.AddActivationListener(Action<ItemCategory, int> value)
        {
            this._onModuleCanFire += value;
        }

        void TeleportModuleItem.RemoveActivationListener(Action<ItemCategory, int> value)
        {
            this._onModuleCanFire -= value;
        }

        #endregion Events Handling

        ItemCategory TeleportModuleItem.GetCategory()
        {
            // Converts by name: the descriptor's category is turned into a string and parsed as
            // ItemCategory. Enum.Parse throws if ItemCategory has no member of that name, and a
            // descriptor that was never set fails earlier on the null access.
            ItemCategory weaponEquipmentType = (ItemCategory)Enum.Parse(typeof(ItemCategory), this.itemDescriptor.itemCategory.ToString());
            return weaponEquipmentType;
        }

        ItemDescriptor TeleportModuleItem.GetModule() { return itemDescriptor; }

        void TeleportModuleItem.SetLastShootTime(float value) { _lastShotTime = value; }

        float TeleportModuleItem.GetLastShootTime() { return _lastShotTime; }

        void TeleportModuleItem.SetWeaponIndex(int result)
        {
            // Raises the event with the serialized type field, not the descriptor's category,
            // together with the caller's result.
            _onModuleCanFire(type, result);
        }

        /// <summary>
        /// Returns the shot effect's transform rather than this object's, so positions read through
        /// ITransformProvider follow that effect.
        /// </summary>
        Transform ITransformProvider.GetTransform() { return this.particleShotEffect.transform; }

        bool TeleportModuleItem.IsNetworkShieldConsumed() { return this._fired; }

        void TeleportModuleItem.SetCloakOrShieldActive(bool value) { this._fired = value; }

        void TeleportModuleItem.SetReady(bool value)
        {
            // The ready effect is optional. When it is assigned, it must carry an
            // IVisibilityToggle, which is shown while busy is true and hidden otherwise.
            if (this.readyToShotEffect != null)
                this.readyToShotEffect.GetComponent<IVisibilityToggle>().SetVisible(value);
        }

        GameObject TeleportModuleItem.GetAllyEffect() { return this.particleShotEffect; }

        GameObject TeleportModuleItem.GetEnemyEffect() { return this.particleShotEffectEnemy; }

        Material TeleportModuleItem.GetFadeToMaterial() { return this.fadeToMaterial; }

        Material TeleportModuleItem.GetFadeToMaterialRemote() { return this.fadeToMaterialRemote; }

        void IAlignmentRectifierListener.AlignmentRectifierStarted() { _alignmentRectifierActive = true; }

        void IAlignmentRectifierListener.AlignmentRectifierEnded() { _alignmentRectifierActive = false; }

        bool TeleportModuleItem.IsDisabled() { return _alignmentRectifierActive; }

        #region IWeaponHealthStatusComponent

        bool IWeaponHealthStatusComponent.isDestroyed { get { return _isDestroyed; } }

        Dispatcher<IWeaponHealthStatusComponent, int> IWeaponHealthStatusComponent.weaponEnabled { get { return _weaponEnabled; } }

        Dispatcher<IWeaponHealthStatusComponent, int> IWeaponHealthStatusComponent.weaponDestroyed { get { return _weaponDestroyed; } }

        [SerializeField]
        ItemCategory type;

        [SerializeField] private GameObject readyToShotEffect;
        [SerializeField] private GameObject particleShotEffect;
        [SerializeField] private GameObject particleShotEffectEnemy;
        [SerializeField] private Material fadeToMaterial;
        [SerializeField] private Material fadeToMaterialRemote;
        [SerializeField] private GameObject soundObjectActive;
        [SerializeField] private GameObject soundObjectInactive;

        GameObject TeleportModuleItem.GetSoundObjectInactive() { return soundObjectInactive; }

        GameObject TeleportModuleItem.GetSoundObjectActive() { return soundObjectActive; }

        Dispatcher<IWeaponHealthStatusComponent, int> _weaponEnabled;
        Dispatcher<IWeaponHealthStatusComponent, int> _weaponDestroyed;

        /// <summary>
        /// Creates every dispatcher with this component as sender. The flag set last tells OnEnable
        /// and OnDisable that the dispatchers exist.
        /// </summary>
        void Awake()
        {
            _weaponDestroyed = new Dispatcher<IWeaponHealthStatusComponent, int>(this);
            _weaponEnabled = new Dispatcher<IWeaponHealthStatusComponent, int>(this);
            _activateManaDraining = new Dispatcher<IVolumeControl2, bool>(this);
            _manaDrained = new Dispatcher<IVolumeControl2, int>(this);

            _eventsInitialised = true;
        }

        void OnEnable()
        {
            // The flag keeps this dispatch from running on dispatchers that are still null.
            if (_eventsInitialised == true)
            {
                // The flag is cleared before dispatching, so listeners that read isDestroyed
                // during the event already see false.
                _isDestroyed = false;
                // Listeners receive the game object's instance id, passed by reference through the
                // dispatcher.
                var instanceId = gameObject.GetInstanceID();
                _weaponEnabled.Dispatch(ref instanceId);
            }
        }

        void OnDisable()
        {
            if (_eventsInitialised == true)
            {
                // Disabling counts as destruction. The flag is set before dispatching, so
                // listeners that read isDestroyed see true.
                _isDestroyed = true;
                var instanceId = gameObject.GetInstanceID();
                _weaponDestroyed.Dispatch(ref instanceId);
            }
        }

        #endregion

        #region IVolumeControl2

        /// <summary>
        /// The IVolumeControl2 members map onto drain state: the muted flag is the drain-active
        /// flag and the volume is the drain delay. The two dispatchers are handed out as they are,
        /// and this component never raises them itself.
        /// </summary>
        bool IVolumeControl2.IsMuted() { return _manaDrainActive; }

        void IVolumeControl2.SetMuted(bool value) { _manaDrainActive = value; }

        float IVolumeControl2.GetVolume() { return _manaDrainDelay; }

        void IVolumeControl2.SetVolume(float value) { _manaDrainDelay = value; }

        Dispatcher<IVolumeControl2, bool> IVolumeControl2.OnMuteChanged() { return _activateManaDraining; }

        Dispatcher<IVolumeControl2, int> IVolumeControl2.OnVolumeChanged() { return _manaDrained; }

        Dispatcher<IVolumeControl2, bool> _activateManaDraining;
        Dispatcher<IVolumeControl2, int> _manaDrained;

        bool _manaDrainActive;
        float _manaDrainDelay;

        #endregion
        bool _eventsInitialised;
        bool _isDestroyed;
        
        /// <summary>
        /// Changed only through SetLastShootTime. This component never updates it on its own, so it
        /// stays zero until a caller sets it.
        /// </summary>
        float _lastShotTime;
        bool _fired;

        bool _alignmentRectifierActive;

        bool _previousDisabled;
    }
}
