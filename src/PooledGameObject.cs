using UnityEngine;

internal sealed class PooledGameObject : MonoBehaviour
{
    public GameObjectPool pool;
    public int poolId = -1;
    public string poolName;
    public bool recycleOnDisable;
    public bool inPool;

    private void OnDisable()
    {
        if (recycleOnDisable && inPool == false && pool != null)
        {
            pool.Recycle(gameObject);
        }
    }
}
