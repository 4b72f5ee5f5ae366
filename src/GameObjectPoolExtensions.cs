using UnityEngine;

internal static class GameObjectPoolExtensions
{
    public static GameObject AddRecycleOnDisableForParticles(this GameObjectPool pool, GameObject prefab, bool recycleOnDisable, bool startInactive)
    {
        return AddRecycleOnDisableForGameObject(pool, prefab, recycleOnDisable, startInactive);
    }

    public static GameObject AddRecycleOnDisableForGameObject(this GameObjectPool pool, GameObject prefab, bool recycleOnDisable, bool startInactive)
    {
        return Prepare(pool, GameObjectPool.CreateGameObjectFromPrefab(prefab), recycleOnDisable, startInactive);
    }

    public static GameObject AddRecycleOnDisableForAudio(this GameObjectPool pool)
    {
        return Prepare(pool, new GameObject(nameof(AddRecycleOnDisableForAudio)), true, true);
    }

    private static GameObject Prepare(GameObjectPool pool, GameObject gameObject, bool recycleOnDisable, bool startInactive)
    {
        PooledGameObject pooled = gameObject.AddComponent<PooledGameObject>();
        pooled.pool = pool;
        pooled.recycleOnDisable = recycleOnDisable;
        if (startInactive)
        {
            pooled.inPool = true;
            gameObject.SetActive(false);
        }
        return gameObject;
    }
}
