using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.Ticker;
using UnityEngine;

sealed class ProjectileImpactEngine : INodesEngine, ITickable
{
    public System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(PlasmaProjectileNode), typeof(RocketLauncherProjectileNode) };
    }

    public void Add(INode node)
    {
        Component projectile = HitSomething(node) as Component;
        if (projectile != null)
        {
            _projectiles[((NodeWithID)node).ID] = projectile;
        }
    }

    public void Remove(INode node)
    {
        _projectiles.Remove(((NodeWithID)node).ID);
    }

    static IHitSomethingComponent HitSomething(INode node)
    {
        PlasmaProjectileNode plasmaNode = node as PlasmaProjectileNode;
        if (plasmaNode != null)
        {
            return plasmaNode.hitSomethingComponent;
        }
        return ((RocketLauncherProjectileNode)node).hitSomethingComponent;
    }

    public void Tick(float deltaSec)
    {
        foreach (KeyValuePair<int, Component> entry in _projectiles)
        {
            Component projectile = entry.Value;
            if (!projectile.gameObject.activeInHierarchy)
            {
                continue;
            }

            IProjectileAliveComponent alive = projectile.GetComponent<IProjectileAliveComponent>();
            if (alive != null && !alive.active && !alive.justFired)
            {
                _impacted.Add(entry.Key);
            }
        }

        for (int i = 0; i < _impacted.Count; i++)
        {
            int id = _impacted[i];
            Component projectile;
            if (!_projectiles.TryGetValue(id, out projectile))
            {
                continue;
            }
            IProjectileAliveComponent alive = projectile.GetComponent<IProjectileAliveComponent>();
            alive.resetProjectile.Dispatch(ref id);
            projectile.gameObject.SetActive(false);
        }
        _impacted.Clear();
    }

    readonly Dictionary<int, Component> _projectiles = new Dictionary<int, Component>();
    readonly List<int> _impacted = new List<int>();
}
