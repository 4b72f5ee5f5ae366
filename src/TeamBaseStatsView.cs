using UnityEngine;

internal sealed class TeamBaseStatsView : MonoBehaviour
{
    private float _allyValue;
    private float _enemyValue;

    public void UpdateStats(bool isAlly, float value)
    {
        if (isAlly)
        {
            _allyValue = value;
        }
        else
        {
            _enemyValue = value;
        }
    }
}
