using System;
using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

internal sealed class PauseMenuWidgetSimulation : MonoBehaviour, IPauseMenuWidget, IDependencyInjectable, IChainListener
{
    public enum MenuType
    {
        BattleMode
    }

    public GameObject confirmQuitDialog;

    private MenuType _menuType;

    [Inject]
    internal IPauseMenuController Controller { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Controller.SetWidget(this);
    }

    public void Show(MenuType menuType)
    {
        _menuType = menuType;
        ShowConfirmQuitDialog(false);
        base.gameObject.SetActive(true);
    }

    public void Hide()
    {
        ShowConfirmQuitDialog(false);
        base.gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return base.gameObject.activeSelf;
    }

    public void ShowConfirmQuitDialog(bool show)
    {
        if (confirmQuitDialog != null)
        {
            confirmQuitDialog.SetActive(show);
        }
    }

    public void Listen(object message)
    {
        if (message is ButtonType || message is int)
        {
            Controller.Clicked((ButtonType)Convert.ToInt32(message));
        }
    }
}
