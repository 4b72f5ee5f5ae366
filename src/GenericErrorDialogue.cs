using Svelto.IoC;
using UnityEngine;

public class GenericErrorDialogue : MonoBehaviour, IDependencyInjectable
{
    public UILabel titleLabel;
    public UILabel bodyLabel;
    public UILabel buttonLabel;

    private GenericErrorData _data;

    [Inject]
    internal InfoDialogPresenter Presenter { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Presenter.SetDialog(this);
    }

    public bool isOpen
    {
        get { return _data != null && gameObject.activeSelf; }
    }

    public void Open(GenericErrorData data)
    {
        _data = data;
        SetText(titleLabel, data.title);
        SetText(bodyLabel, data.body);
        SetText(buttonLabel, data.buttonText);
        gameObject.SetActive(true);
    }

    public void Close()
    {
        _data = null;
        gameObject.SetActive(false);
    }

    public void OnButtonClicked()
    {
        if (_data != null && _data.onButton != null)
        {
            _data.onButton();
        }
        else
        {
            Close();
        }
    }

    private static void SetText(UILabel label, string text)
    {
        if (label != null)
        {
            label.text = text;
        }
    }
}
