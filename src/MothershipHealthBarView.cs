using UnityEngine;

internal sealed class MothershipHealthBarView : MonoBehaviour
{
    public UISlider healthSlider;

    private int _health;
    private int _maxHealth;

    public void InitializeValues(int health, int maxHealth)
    {
        _maxHealth = maxHealth;
        _health = Mathf.Clamp(health, 0, maxHealth);
        Refresh();
    }

    public void AddHealth(int amount)
    {
        _health = Mathf.Clamp(_health + amount, 0, _maxHealth);
        Refresh();
    }

    public void InstantRepair()
    {
        _health = _maxHealth;
        Refresh();
    }

    private void Refresh()
    {
        if (healthSlider != null)
        {
            healthSlider.value = _maxHealth > 0 ? (float)_health / _maxHealth : 0f;
        }
    }
}
