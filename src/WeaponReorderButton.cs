using Svelto.IoC;
using UnityEngine;

internal sealed class WeaponReorderButton : MonoBehaviour, IDependencyInjectable
{
    public enum cjv
    {
        Unlocked,
        Locked
    }

    public cjv buttonState = cjv.Locked;
    public int itemDescriptorKey;

    [Inject]
    internal InventoryPresenter Presenter { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Presenter.AddButton(this);
    }
}
