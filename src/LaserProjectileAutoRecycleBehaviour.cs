/*
 * Returns a laser projectile to its pool whenever its GameObject is disabled. It uses the pool's
 * id-based Recycle overload when an id is set and the name-based one otherwise.
 */
using UnityEngine;
using Simulation;

public class LaserProjectileAutoRecycleBehaviour : MonoBehaviour
{
    private LaserProjectileObjectPool _pool;
    private LaserProjectileMonoBehaviour _projectileMonoBehaviour;
    private string _poolName;
    private int _id = -1;

    public void SetPool(LaserProjectileObjectPool pool)
    {
        SetPool(pool, -1);
    }

    public void SetPool(LaserProjectileObjectPool pool, int id)
    {
        _pool = pool;
        _id = id;
    }

    /// <summary>
    /// Does not reset _id, so an id from an earlier SetPool call still takes precedence over this
    /// name.
    /// </summary>
    public void SetPool(LaserProjectileObjectPool pool, string poolName)
    {
        _pool = pool;
        _poolName = poolName;
    }

    public void SetScript(LaserProjectileMonoBehaviour script)
    {
        _projectileMonoBehaviour = script;
    }

    private void OnDisable()
    {
        if (_id != -1)
        {
            _pool.Recycle(_projectileMonoBehaviour, _id);
        }
        else
        {
            _pool.Recycle(_projectileMonoBehaviour, _poolName);
        }
    }
}
