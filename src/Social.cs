using Svelto.IoC;
using UnityEngine;

internal sealed class Social : MonoBehaviour, IDependencyInjectable
{
    [Inject]
    internal SocialScreen Screen { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Screen.Social = this;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsActive()
    {
        return gameObject.activeInHierarchy;
    }
}
