/*
 * Updates crosshair heal state each tick. For every NanoCrosshairUpdaterNode it scans a ray from
 * the first muzzle flash location toward the aim point, with the weapon's max range. It records on
 * the node whether the hit is an ally and whether that ally can be healed. After all nodes are
 * done, the crosshair view is told whether any of them hit an ally.
 */
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class NanoCrosshairEngine : IEngine, IQueryableNodeEngine, ITickable
{
	[Inject]
	internal CrosshairView CrosshairUi { private get; set; }

	[Inject]
	internal GameObjectMap FilterService { private get; set; }

	[Inject]
	internal ITargetRegistry MachineRegistry { private get; set; }

	[Inject]
	internal ParentChildIndex TeamService { private get; set; }

	[Inject]
	internal MachineRegistry ConditionService { private get; set; }

	[Inject]
	internal TargetRigidbodyRegistry HitTargetService { private get; set; }

	[Inject]
	internal ITargetRegistry HealingRules { private get; set; }

	public IEngineNodeDB nodesDB { private get; set; }

	public void Tick(float deltaSec)
	{
		bool anyAllyHit = false;
		FasterReadOnlyListCast<INode, Simulation.NanoCrosshairUpdaterNode> nodes = this.nodesDB.QueryNodes<Simulation.NanoCrosshairUpdaterNode>();
		for (int i = 0; i < nodes.Count; i++)
		{
			Simulation.NanoCrosshairUpdaterNode node = nodes[i];
			UpdateNode(node);
			if (node.canHealComponent.hitAlly)
			{
				anyAllyHit = true;
			}
		}
		this.CrosshairUi.SetAllyHit(anyAllyHit);
	}

	private void UpdateNode(Simulation.NanoCrosshairUpdaterNode node)
	{
		// Requires at least one muzzle flash location on the node.
		Vector3 origin = node.muzzleComponent.muzzleFlashLocations[0].position;
		// Direction is not normalised: its length equals the distance from the muzzle to the aim
		// point.
		Vector3 direction = node.aimingComponent.targetPoint - origin;

		HitScanner.ScanRay ray = new HitScanner.ScanRay();
		ray.Origin = origin;
		ray.Direction = direction;
		ray.Range = node.rangeComponent.maxRange;

		// The array has a single slot, so only one hit result is read back from the scan.
		HitResult[] results = new HitResult[1];

		HitScanner.ScanContext context = new HitScanner.ScanContext();
		context.EntityLookup = this.FilterService;
		context.TeamRelations = this.MachineRegistry;
		context.MachineRegistry = this.TeamService;
		context.DamageProfiles = this.ConditionService;
		context.OwnerMachineId = this.MachineRegistry.GetOwnerMachineId();
		context.IsPrimaryPass = false;

		HitScanner.ScanAllCore(ref ray, ref context, results, false);

		HitResult hit = results[0];
		Simulation.INanoCanHealComponent canHealComponent = node.canHealComponent;
		bool hitAlly = hit.hitAlly;
		canHealComponent.hitAlly = hit.hitAlly;
		if (hitAlly)
		{
			// Defaults to healable when no MachineNode exists for the hit id.
			bool machineCanBeHealed = true;
			MachineNode machineNode;
			if (this.nodesDB.QueryNode<MachineNode>(hit.hitTargetMachineId, out machineNode))
			{
				machineCanBeHealed = machineNode.machineData.CanBeHealed();
			}
			// canHealTarget is written only on an ally hit; on a miss it keeps its previous value,
			// so it is meaningful only together with hitAlly.
			canHealComponent.canHealTarget = this.HealingRules.IsTeamMate(TargetType.Player, hit.hitTargetMachineId) && machineCanBeHealed;
		}
	}
}
