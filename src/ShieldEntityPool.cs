/*
 * Object pool for shield entities that deactivates each recycled shield. Recycling by pool name
 * also resets the shield's rotation to identity.
 */
using Simulation;
using UnityEngine;

internal sealed class ShieldEntityPool : ObjectPool<ShieldEntity>
{
    public override void Recycle(ShieldEntity shield, int poolId)
    {
        base.Recycle(shield, poolId);
        shield.gameObject.SetActive(false);
    }

    public override void Recycle(ShieldEntity shield, string poolName)
    {
        base.Recycle(shield, poolName);
        shield.transform.rotation = Quaternion.Euler(Vector3.zero);
        shield.gameObject.SetActive(false);
    }
}
