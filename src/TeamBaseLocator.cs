using UnityEngine;

internal sealed class TeamBaseLocator
{
    private Vector3 _ownBasePosition;

    private Vector3 _enemyBasePosition;

    public void RegisterBasePosition(Vector3 position, bool isOwn)
    {
        if (isOwn)
        {
            _ownBasePosition = position;
        }
        else
        {
            _enemyBasePosition = position;
        }
    }
}
