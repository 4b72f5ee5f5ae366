/*
 * Relays a tesla ram's ready-to-fire signal into its going-to-be-fired signal: the engine
 * subscribes when a node is added and unsubscribes on removal. On each signal it looks the entity
 * up in the node database and dispatches only if the node is found.
 */
using Simulation;
using Svelto.ES;

sealed class TeslaRamShotEngine : SingleNodeEngine<TeslaRamNode>, IEngine, IQueryableNodeEngine
{
	public TeslaRamShotEngine()
	{
	}
	public IEngineNodeDB nodesDB
	{
		set
		{
			_db = (value);
		}
	}
	IEngineNodeDB GetNodesDB()
	{
		return _db;
	}
	void OnShotIsReadyToFire(IShootingComponent shootingComponent, int entityId)
	{
		if (GetNodesDB().QueryNode<TeslaRamNode>(entityId, out var teslaRamNode))
		{
			teslaRamNode.shootingComponent.shotIsGoingToBeFired.Dispatch(ref entityId);
		}
	}
	protected override void Add(TeslaRamNode obj)
	{
		obj.shootingComponent.shotIsReadyToFire.subscribers += this.OnShotIsReadyToFire;
	}
	protected override void Remove(TeslaRamNode obj)
	{
		obj.shootingComponent.shotIsReadyToFire.subscribers -= this.OnShotIsReadyToFire;
	}
	IEngineNodeDB _db;
}
