using System;

internal sealed class BattleStatsModeComponent : IBattleStatsMode
{
    private Action<bool> _visibilityChanged;

    public bool isVisible { get; private set; }

    public void SetVisible(bool visible)
    {
        if (isVisible == visible)
        {
            return;
        }
        isVisible = visible;
        if (_visibilityChanged != null)
        {
            _visibilityChanged(visible);
        }
    }

    public void AddVisibilityListener(Action<bool> listener)
    {
        _visibilityChanged += listener;
    }

    public void RemoveVisibilityListener(Action<bool> listener)
    {
        _visibilityChanged -= listener;
    }
}
