/*
 * Returns a projectile to its pool whenever its GameObject is disabled. The pool, and either a
 * numeric id or a pool name, are set through SetPool beforehand, and the projectile script to hand
 * back is set through SetScript.
 */
using Simulation;
using UnityEngine;

public class NanoProjectileAutoRecycleBehaviour : MonoBehaviour
{
    private NanoProjectileObjectPool _pool;
    private NanoProjectileMonoBehaviour _projectileMonoBehaviour;
    private string _poolName;
    /// <summary>
    /// -1 means no numeric id, so OnDisable recycles by _poolName instead.
    /// </summary>
    private int _id = -1;

    public void SetPool(NanoProjectileObjectPool pool)
    {
        this.SetPool(pool, -1);
    }

    public void SetPool(NanoProjectileObjectPool pool, int id)
    {
        this._pool = pool;
        this._id = id;
    }

    /// <summary>
    /// Leaves _id unchanged, so an id set earlier still takes priority over this name.
    /// </summary>
    public void SetPool(NanoProjectileObjectPool pool, string poolName)
    {
        this._pool = pool;
        this._poolName = poolName;
    }

    public void SetScript(NanoProjectileMonoBehaviour script)
    {
        this._projectileMonoBehaviour = script;
    }

    /// <summary>
    /// Unity also calls this when the object is destroyed. _pool must be set before then, or the
    /// call throws.
    /// </summary>
    private void OnDisable()
    {
        if (this._id != -1)
        {
            this._pool.Recycle(this._projectileMonoBehaviour, this._id);
        }
        else
        {
            this._pool.Recycle(this._projectileMonoBehaviour, this._poolName);
        }
    }
}
