using System;
using Svelto.IoC;
using UnityEngine;

internal sealed class SellRobotDialog : MonoBehaviour, IDependencyInjectable
{
    public event Action sellSelectedGarageSlotRobot = delegate { };

    [Inject]
    internal SellRobotPresenter Presenter { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Presenter.SetSellDialog(this);
    }

    public void Sell()
    {
        sellSelectedGarageSlotRobot();
    }

    private void OnDestroy()
    {
        if (Presenter != null)
        {
            Presenter.ClearSellDialog(this);
        }
    }
}
