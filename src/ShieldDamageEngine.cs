using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using UnityEngine;

sealed class ShieldDamageEngine : INodesEngine
{
    public System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(ShieldNode), typeof(LaserProjectileNode), typeof(PlasmaProjectileNode), typeof(RocketLauncherProjectileNode) };
    }

    public void Add(INode node)
    {
        ShieldNode shieldNode = node as ShieldNode;
        if (shieldNode != null)
        {
            _shields[shieldNode.ID] = shieldNode;
            return;
        }

        HitSomething(node).hitFusionShield.subscribers += OnShieldHit;
    }

    public void Remove(INode node)
    {
        ShieldNode shieldNode = node as ShieldNode;
        if (shieldNode != null)
        {
            _shields.Remove(shieldNode.ID);
            return;
        }

        HitSomething(node).hitFusionShield.subscribers -= OnShieldHit;
    }

    static IHitSomethingComponent HitSomething(INode node)
    {
        if (node is ProjectileNode)
        {
            return ((ProjectileNode)node).hitSomethingComponent;
        }
        if (node is PlasmaProjectileNode)
        {
            return ((PlasmaProjectileNode)node).hitSomethingComponent;
        }
        return ((RocketLauncherProjectileNode)node).hitSomethingComponent;
    }

    void OnShieldHit(IHitSomethingComponent hitSomethingComponent, HitInfo hit)
    {
        Component projectile = hitSomethingComponent as Component;
        if (projectile == null)
        {
            return;
        }

        IProjectileDamageStatsComponent damageStats = projectile.GetComponent<IProjectileDamageStatsComponent>();
        IProjectileOwnerComponent owner = projectile.GetComponent<IProjectileOwnerComponent>();
        if (damageStats == null || owner == null)
        {
            return;
        }

        ShieldEntity shield = FindShieldAt(hit.hitPos, owner.ownerId);
        if (shield == null)
        {
            return;
        }

        IShieldLifetimeComponent lifetime = shield;
        float damage = damageStats.damage * damageStats.shieldDamageScale * damageStats.overclockBoost * damageStats.damageBuff;
        lifetime.SetLifetime(Mathf.Max(0f, lifetime.GetLifetime() - damage));
    }

    ShieldEntity FindShieldAt(Vector3 position, int shooterId)
    {
        ShieldEntity nearest = null;
        float nearestSqrDistance = float.MaxValue;

        foreach (ShieldNode node in _shields.Values)
        {
            ShieldEntity shield = node.shieldLifetimeComponent as ShieldEntity;
            if (shield == null || !shield.gameObject.activeInHierarchy || shield.ownerId == shooterId)
            {
                continue;
            }

            float sqrDistance = (shield.transform.position - position).sqrMagnitude;
            if (sqrDistance < nearestSqrDistance)
            {
                nearest = shield;
                nearestSqrDistance = sqrDistance;
            }
        }

        return nearest;
    }

    readonly Dictionary<int, ShieldNode> _shields = new Dictionary<int, ShieldNode>();
}
