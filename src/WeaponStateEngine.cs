/*
 * Switches a weapon node's owner on or off in response to the node's events, ignoring the player
 * id. For every added node, the enabled-changed event calls SetEnabled(true) and the level-changed
 * event calls SetEnabled(false). Remove detaches the same two handlers. The node database passed
 * to SetNodesDB or to the nodesDB setter is kept in nodesDb.
 */
using System;
using Svelto.ES;

sealed class WeaponStateEngine : SingleNodeEngine<WeaponNode4>, IQueryableNodeEngine
{
    private IEngineNodeDB nodesDb;

    public WeaponStateEngine()
    {
    }

    override protected void Add(WeaponNode4 node)
    {
        node.Weapon.OnEnabledChanged().subscribers += new Action<INodeOwner, Int32>(this.OnActivated);
        node.Weapon.OnLevelChanged().subscribers += new Action<INodeOwner, Int32>(this.OnDeactivated);
    }

    override protected void Remove(WeaponNode4 node)
    {
        node.Weapon.OnEnabledChanged().subscribers -= new Action<INodeOwner, Int32>(this.OnActivated);
        node.Weapon.OnLevelChanged().subscribers -= new Action<INodeOwner, Int32>(this.OnDeactivated);
    }

    private void OnDeactivated(INodeOwner owner, Int32 playerID)
    {
        owner.SetEnabled(false);
    }

    private void OnActivated(INodeOwner owner, Int32 playerID)
    {
        owner.SetEnabled(true);
    }

    public void SetNodesDB(IEngineNodeDB db)
    {
        nodesDB = db;
    }

    private IEngineNodeDB GetNodesDB()
    {
        return nodesDb;
    }

    public IEngineNodeDB nodesDB
    {
        set
        {
            nodesDb = value;
        }
    }
}
