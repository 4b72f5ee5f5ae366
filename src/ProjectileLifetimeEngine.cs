using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.Ticker;
using UnityEngine;

sealed class ProjectileLifetimeEngine : INodesEngine, ITickable
{
    public System.Type[] AcceptedNodes()
    {
        return new System.Type[] { typeof(LaserProjectileNode), typeof(AeroflakProjectileNode) };
    }

    public void Add(INode node)
    {
        LaserProjectileNode laserNode = node as LaserProjectileNode;
        if (laserNode != null)
        {
            laserNode.projectileAliveComponent.resetProjectile.subscribers += OnResetProjectile;
            _laserProjectiles[laserNode.ID] = laserNode;
            return;
        }

        AeroflakProjectileNode aeroflakNode = (AeroflakProjectileNode)node;
        _aeroflakProjectiles[aeroflakNode.ID] = aeroflakNode;
    }

    public void Remove(INode node)
    {
        LaserProjectileNode laserNode = node as LaserProjectileNode;
        if (laserNode != null)
        {
            laserNode.projectileAliveComponent.resetProjectile.subscribers -= OnResetProjectile;
            _laserProjectiles.Remove(laserNode.ID);
            return;
        }

        _aeroflakProjectiles.Remove(((AeroflakProjectileNode)node).ID);
    }

    public void Tick(float deltaSec)
    {
        float now = Time.time;

        foreach (AeroflakProjectileNode node in _aeroflakProjectiles.Values)
        {
            GameObject projectile = node.transformComponent.T.gameObject;
            IProjectileTimeComponent time = node.projectileTimeComponent;
            if (projectile.activeInHierarchy && now - time.startTime > time.maxTime)
            {
                _expired.Add(node);
            }
        }

        for (int i = 0; i < _expired.Count; i++)
        {
            AeroflakProjectileNode node = _expired[i];
            int id = node.ID;
            node.projectileAliveComponent.active = false;
            node.projectileAliveComponent.resetProjectile.Dispatch(ref id);
            node.transformComponent.T.gameObject.SetActive(false);
        }
        _expired.Clear();
    }

    void OnResetProjectile(IProjectileAliveComponent aliveComponent, int projectileId)
    {
        LaserProjectileNode node;
        if (_laserProjectiles.TryGetValue(projectileId, out node))
        {
            node.transformComponent.T.gameObject.SetActive(false);
        }
    }

    readonly Dictionary<int, LaserProjectileNode> _laserProjectiles = new Dictionary<int, LaserProjectileNode>();
    readonly Dictionary<int, AeroflakProjectileNode> _aeroflakProjectiles = new Dictionary<int, AeroflakProjectileNode>();
    readonly List<AeroflakProjectileNode> _expired = new List<AeroflakProjectileNode>();
}
