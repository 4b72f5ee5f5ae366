using System;

internal interface IBattleStatsMode
{
    bool isVisible { get; }

    void SetVisible(bool visible);
    void AddVisibilityListener(Action<bool> listener);
    void RemoveVisibilityListener(Action<bool> listener);
}
