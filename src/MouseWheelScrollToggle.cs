using Svelto.Command;

/// <summary>
/// Enables or disables every mouse wheel scroller of the UI sliders in the scene.
/// </summary>
sealed class MouseWheelScrollToggle : ICommand
{
    bool enable = false;
    public ICommand SetEnabled(bool enable)
    {
        this.enable = enable;
        return this;
    }

    public void Execute()
    {
        var mouseWheelScrollers = UnityEngine.Object.FindObjectsOfType<UISliderMouseWheelScroller>();
        foreach (var scroller in mouseWheelScrollers)
        {
            scroller.enabled = enable;
        }
    }
}
