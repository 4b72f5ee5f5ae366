using Svelto.IoC;
using UnityEngine;

internal sealed class WeaponReorderButton : MonoBehaviour, IDependencyInjectable
{
    public enum ReorderButtonState
    {
        Unlocked,
        Locked
    }

    public ReorderButtonState buttonState = ReorderButtonState.Locked;
    public int itemDescriptorKey;

    [Inject]
    internal InventoryPresenter Presenter { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Presenter.AddButton(this);
    }
}
