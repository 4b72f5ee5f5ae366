using Mothership;
using Svelto.IoC;
using UnityEngine;

internal sealed class PopupMessageView : MonoBehaviour, IDependencyInjectable
{
    [Inject]
    internal PopupMessagePresenter Presenter { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Presenter.SetPopupView(this);
    }

    private string _message;

    private PopupMessageCategory _category;

    private bool _animatingIn;

    public void SetupMessage(string text, PopupMessageCategory messageCategory)
    {
        _message = text;
        _category = messageCategory;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        _animatingIn = false;
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public void PlayAnimationIn()
    {
        _animatingIn = true;
    }

    public void PlayAnimationOut()
    {
        _animatingIn = false;
    }
}
