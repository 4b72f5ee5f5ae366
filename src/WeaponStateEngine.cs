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
        node.Weapon.__ned76aac24347255ab4bdac71().subscribers += new Action<INodeOwner, Int32>(this.OnActivated);
        node.Weapon.__n969474fd46fff7f11d934eb5().subscribers += new Action<INodeOwner, Int32>(this.OnDeactivated);
    }

    override protected void Remove(WeaponNode4 node)
    {
        node.Weapon.__ned76aac24347255ab4bdac71().subscribers -= new Action<INodeOwner, Int32>(this.OnActivated);
        node.Weapon.__n969474fd46fff7f11d934eb5().subscribers -= new Action<INodeOwner, Int32>(this.OnDeactivated);
    }

    private void OnDeactivated(INodeOwner owner, Int32 playerID)
    {
        owner.__n8c870e0ace500bf209b54822(false);
    }

    private void OnActivated(INodeOwner owner, Int32 playerID)
    {
        owner.__n8c870e0ace500bf209b54822(true);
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
