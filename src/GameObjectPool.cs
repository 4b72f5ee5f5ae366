using System;
using UnityEngine;

internal sealed class GameObjectPool : ObjectPool<GameObject>
{
    public static GameObject CreateGameObjectFromPrefab(GameObject prefab)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(prefab);
        gameObject.name = prefab.name;
        return gameObject;
    }

    public new GameObject Use(int poolId, Func<GameObject> onFirstUse)
    {
        return Activate(base.Use(poolId, onFirstUse), poolId, null);
    }

    public new GameObject Use(string poolName, Func<GameObject> onFirstUse)
    {
        return Activate(base.Use(poolName, onFirstUse), -1, poolName);
    }

    public new void Preallocate(int poolId, int count, Func<GameObject> onFirstUse)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject gameObject = onFirstUse();
            Tag(gameObject, poolId, null).inPool = false;
            Recycle(gameObject);
        }
    }

    public new void Preallocate(string poolName, int count, Func<GameObject> onFirstUse)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject gameObject = onFirstUse();
            Tag(gameObject, -1, poolName).inPool = false;
            Recycle(gameObject);
        }
    }

    public void Recycle(GameObject gameObject)
    {
        PooledGameObject pooled = gameObject.GetComponent<PooledGameObject>();
        if (pooled == null || pooled.inPool)
        {
            gameObject.SetActive(false);
            return;
        }
        pooled.inPool = true;
        gameObject.SetActive(false);
        if (pooled.poolName != null)
        {
            base.Recycle(gameObject, pooled.poolName);
        }
        else
        {
            base.Recycle(gameObject, pooled.poolId);
        }
    }

    private GameObject Activate(GameObject gameObject, int poolId, string poolName)
    {
        PooledGameObject pooled = Tag(gameObject, poolId, poolName);
        pooled.inPool = false;
        gameObject.SetActive(true);
        return gameObject;
    }

    private PooledGameObject Tag(GameObject gameObject, int poolId, string poolName)
    {
        PooledGameObject pooled = gameObject.GetComponent<PooledGameObject>();
        if (pooled == null)
        {
            pooled = gameObject.AddComponent<PooledGameObject>();
        }
        pooled.pool = this;
        pooled.poolId = poolId;
        pooled.poolName = poolName;
        return pooled;
    }
}
