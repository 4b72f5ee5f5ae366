using System;

internal sealed class ProtonivityObserver
{
    Action<float, float> _onProtonivityChanged = delegate { };

    public void AddListener(Action<float, float> listener)
    {
        _onProtonivityChanged += listener;
    }

    public void RemoveListener(Action<float, float> listener)
    {
        _onProtonivityChanged -= listener;
    }

    public void UpdateProtonivity(float ownMultiplier, float enemyMultiplier)
    {
        _onProtonivityChanged(ownMultiplier, enemyMultiplier);
    }
}
