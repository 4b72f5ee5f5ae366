using UnityEngine;

internal sealed class PlayerDamageAnimationView : MonoBehaviour
{
    private int _health;
    private int _maxHealth;

    public int health { get { return _health; } }
    public int maxHealth { get { return _maxHealth; } }

    public void InitHealth(int health, int maxHealth)
    {
        _health = health;
        _maxHealth = maxHealth;
    }

    public void UpdateBar(int health)
    {
        _health = System.Math.Max(0, System.Math.Min(health, _maxHealth));
    }
}
