/*
 * On each tick, sets the grounded flag on the local player's machine node from downward raycasts
 * against LayerMask04, cast from the rigidbody's center of mass. Add stores the node ID, machine
 * and rigidbody only for nodes owned by the local player; Remove does nothing, so the stored
 * references stay. nodesDB must be assigned before Tick can look up the node.
 */
using Svelto.IoC;
using UnityEngine;

internal sealed class MachineGroundedEngine : Svelto.ES.SingleNodeEngine<Simulation.MachineGroundedNode>, Svelto.ES.IEngine, Svelto.ES.IQueryableNodeEngine, Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase
{
	protected override void Add(Simulation.MachineGroundedNode node)
	{
		if (node.ownerComponent.ownedByMe)
		{
			this._ownerID = node.ID;
			this._machine = this.MachineInfoProvider.GetMachine(node.ID);
			this._machineRigidBody = this.TargetBodyProvider.GetRigidbody(TargetType.Player, node.ID);
		}
	}

	protected override void Remove(Simulation.MachineGroundedNode node)
	{
	}

	[Inject]
	public MachineSpawner3 MachineInfoProvider
	{
		get
		{
			return this.__machineSelection;
		}
		private set
		{
			this.__machineSelection = value;
		}
	}

	[Inject]
	public TargetRigidbodyRegistry TargetBodyProvider
	{
		get
		{
			return this.__machineRigidBodies;
		}
		private set
		{
			this.__machineRigidBodies = value;
		}
	}

	public void Tick(float deltaTime)
	{
		Simulation.MachineGroundedNode machineGroundedNode;
		// No node with the stored owner ID means no change this tick; before any owned node is
		// added the ID is 0.
		if (!this.GetNodesDB().QueryNode<Simulation.MachineGroundedNode>(this._ownerID, out machineGroundedNode))
		{
			return;
		}
		// With no machine found, the node is reported grounded.
		if (this._machine == null)
		{
			machineGroundedNode.machineGroundedComponent.grounded = true;
			return;
		}
		Vector3 machineSize = this._machine.info.MachineSize;
		// The reach is 2 units plus half the machine's height; for example, a machine 3 tall gets
		// 3.5.
		float num = 2f + machineSize.y * 0.5f;
		Ray ray = new Ray(this._machineRigidBody.worldCenterOfMass, -this._machineRigidBody.transform.up);
		RaycastHit raycastHit = default(RaycastHit);
		Physics.Raycast(ray, out raycastHit, 100f, LayerMasks.LayerMask04);
		// The ray first goes straight down in world space, and only on a miss along the machine's
		// own down axis, so a tilted machine counts as grounded if either ray hits.
		bool flag = Physics.Raycast(this._machineRigidBody.worldCenterOfMass, Vector3.down, num, LayerMasks.LayerMask04);
		if (!flag)
		{
			flag = Physics.Raycast(this._machineRigidBody.worldCenterOfMass, -this._machineRigidBody.transform.up, num, LayerMasks.LayerMask04);
		}
		machineGroundedNode.machineGroundedComponent.grounded = flag;
	}

	private Svelto.ES.IEngineNodeDB GetNodesDB()
	{
		return this._nodesDB;
	}

	public Svelto.ES.IEngineNodeDB nodesDB
	{
		set
		{
			this._nodesDB = value;
		}
	}

	private MachineContext _machine;

	private Rigidbody _machineRigidBody;

	private int _ownerID;

	private MachineSpawner3 __machineSelection;

	private TargetRigidbodyRegistry __machineRigidBodies;

	private Svelto.ES.IEngineNodeDB _nodesDB;
}
