using Svelto.IoC;
using UnityEngine;

internal sealed class RobotShopMainView : MonoBehaviour, IDependencyInjectable
{
    [Inject]
    internal RoboShopPresenter Presenter { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Presenter.SetMainView(this);
    }

    public GameObject showroomRoot;
    public GameObject modelViewRoot;

    private bool _isModelView;

    public bool IsActive
    {
        get { return gameObject.activeSelf; }
    }

    public bool IsModelView
    {
        get { return _isModelView; }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        SwitchToShowroomView();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SwitchToModelView()
    {
        SetModelView(true);
    }

    public void SwitchToShowroomView()
    {
        SetModelView(false);
    }

    private void SetModelView(bool modelView)
    {
        _isModelView = modelView;
        if (showroomRoot != null)
        {
            showroomRoot.SetActive(!modelView);
        }
        if (modelViewRoot != null)
        {
            modelViewRoot.SetActive(modelView);
        }
    }
}
