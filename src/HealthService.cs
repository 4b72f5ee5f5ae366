using System;
using System.Collections.Generic;

internal sealed class HealthService
{
    private readonly Dictionary<TargetType, Dictionary<int, int>> _maxHealth = new Dictionary<TargetType, Dictionary<int, int>>(new TargetTypeComparer());
    private readonly Dictionary<TargetType, Dictionary<int, int>> _health = new Dictionary<TargetType, Dictionary<int, int>>(new TargetTypeComparer());
    private Action<int, int> _healthInitialised;
    private Action<int, int, int, TargetType> _healthChanged;
    private Action<int, int, int, TargetType> _healthDiff;

    public void adca(Action<int, int> listener)
    {
        _healthInitialised += listener;
    }

    public void adcb(Action<int, int> listener)
    {
        _healthInitialised -= listener;
    }

    public void adby(Action<int, int, int, TargetType> listener)
    {
        _healthChanged += listener;
    }

    public void adbz(Action<int, int, int, TargetType> listener)
    {
        _healthChanged -= listener;
    }

    public void AddHealthChangeListener(Action<int, int, int, TargetType> listener)
    {
        _healthDiff += listener;
    }

    public void RemoveHealthChangeListener(Action<int, int, int, TargetType> listener)
    {
        _healthDiff -= listener;
    }

    public void InitialiseHealth(TargetType targetType, int targetId, int maxHealth)
    {
        Get(_maxHealth, targetType)[targetId] = maxHealth;
        Get(_health, targetType)[targetId] = maxHealth;
        if (_healthInitialised != null)
        {
            _healthInitialised(targetId, maxHealth);
        }
    }

    public void ChangeHealth(int shooterId, TargetType targetType, int targetId, int healthDiff)
    {
        Dictionary<int, int> healthById = Get(_health, targetType);
        int health;
        healthById.TryGetValue(targetId, out health);
        int maxHealth;
        Get(_maxHealth, targetType).TryGetValue(targetId, out maxHealth);
        health = Math.Max(0, Math.Min(maxHealth, health + healthDiff));
        healthById[targetId] = health;
        if (_healthChanged != null)
        {
            _healthChanged(shooterId, targetId, health, targetType);
        }
        if (_healthDiff != null)
        {
            _healthDiff(shooterId, targetId, healthDiff, targetType);
        }
    }

    public int GetHealth(TargetType targetType, int targetId)
    {
        int health;
        Get(_health, targetType).TryGetValue(targetId, out health);
        return health;
    }

    public float GetHealthPercentage(TargetType targetType, int targetId)
    {
        int maxHealth;
        if (Get(_maxHealth, targetType).TryGetValue(targetId, out maxHealth) == false || maxHealth <= 0)
        {
            return 0f;
        }
        return (float)GetHealth(targetType, targetId) / maxHealth;
    }

    private static Dictionary<int, int> Get(Dictionary<TargetType, Dictionary<int, int>> byType, TargetType targetType)
    {
        Dictionary<int, int> byId;
        if (byType.TryGetValue(targetType, out byId) == false)
        {
            byId = new Dictionary<int, int>();
            byType[targetType] = byId;
        }
        return byId;
    }
}
