using Svelto.IoC;
using Svelto.SignalChain;
using UnityEngine;

internal sealed class AvatarViewLocalPlayer : MonoBehaviour, IChainListener
{
    public UITexture Texture;

    [Inject]
    internal AvatarSelectionPresenter Presenter { private get; set; }

    private void Start()
    {
        Presenter.Show(this);
    }

    void IChainListener.Listen(object message)
    {
        Presenter.OnButtonPressed(message);
    }
}
