using Svelto.IoC;
using Svelto.Ticker;

internal sealed class InputFocusHandler : ITickable, IDependencyInjectable
{
    private bool _inputFocused;

    [Inject]
    internal ITicker Ticker { private get; set; }

    [Inject]
    internal ICursorMode CursorMode { private get; set; }

    public void OnDependenciesInjected()
    {
        Ticker.Add(this);
    }

    public void Tick(float deltaSec)
    {
        bool focused = UIInput.selection != null;
        if (focused == _inputFocused)
        {
            return;
        }
        _inputFocused = focused;
        if (focused)
        {
            CursorMode.PushFreeMode();
        }
        else
        {
            CursorMode.PopFreeMode();
        }
    }
}
