/*
 * Shows its GameObject only while the injected GUI controller reports an interactable state, and
 * checks again on every screen-open event. It also checks once in Start, so the object begins in
 * the right state.
 */
using Svelto.IoC;
using UnityEngine;

public sealed class HUDCursorModeHider : MonoBehaviour
{
    [Inject]
    internal GuiControllerBase inputController
    {
        private get;
        set;
    }

    private void Start()
    {
        inputController.ScreenChanged += OnScreenChange;
        OnScreenChange();
    }

    private void OnScreenChange()
    {
        if (inputController.IsAtBaseScreen())
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        inputController.ScreenChanged -= OnScreenChange;
    }
}
