using System;
using Svelto.IoC;
using UnityEngine;

internal sealed class EnterCodeScreen : MonoBehaviour, IDependencyInjectable
{
    public UIInput codeInput;
    public UILabel confirmLabel;
    public GameObject confirmPanel;

    private Action _onConfirm;

    [Inject]
    internal EnterCodeScreenPresenter Presenter { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Presenter.screen = this;
    }

    public void Show()
    {
        SetConfirmVisible(false);
        base.gameObject.SetActive(true);
    }

    public void Hide()
    {
        _onConfirm = null;
        SetConfirmVisible(false);
        base.gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return base.gameObject.activeSelf;
    }

    public void Confirm(Action onConfirm, string text)
    {
        _onConfirm = onConfirm;
        if (confirmLabel != null)
        {
            confirmLabel.text = text;
        }
        SetConfirmVisible(true);
    }

    public void OnSubmitClicked()
    {
        Presenter.SubmitCode(codeInput.value);
    }

    public void OnConfirmClicked()
    {
        Action onConfirm = _onConfirm;
        _onConfirm = null;
        SetConfirmVisible(false);
        if (onConfirm != null)
        {
            onConfirm();
        }
    }

    private void SetConfirmVisible(bool visible)
    {
        if (confirmPanel != null)
        {
            confirmPanel.SetActive(visible);
        }
    }
}
