/*
 * Turns a machine state message into a firing event. When the message's stateB is not the local
 * player, it looks up the player cube for the message and dispatches a FiringInfo built from that
 * object's instance id. Any exception raised during lookup or dispatch is logged and not rethrown.
 */
using System;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;
using UnityEngine;

internal sealed class FireWeaponCommand : IInjectableCommand<object>, IInjectableCommand
{
	[Inject]
	public ITargetRegistry TargetFilter { private get; set; }

	[Inject]
	public CubePrefabResolver ProjectileFactory { private get; set; }

	[Inject]
	public ObserverContext FiringDispatcher { private get; set; }

	public ICommand Inject(object parameters)
	{
		this.message = (parameters as MachineStateMessage);
		return this;
	}

	public void Execute()
	{
		bool flag = this.TargetFilter.IsLocalPlayer(TargetType.Player, this.message.stateB);
		if (!flag)
		{
			try
			{
				GameObject gameObject = this.ProjectileFactory.TryGetPlayerCube(this.message.position, this.message.stateA);
				if (!this.IsMissing(gameObject))
				{
					// The firing position is the machine position offset by the rotation vector,
					// for example (0,1,0) plus (0,0,1) gives (0,1,1); the same vector also serves
					// as the firing direction.
					Vector3 position = this.message.machinePosition + this.message.machineRotation;
					Vector3 firingDir = this.message.machineRotation;
					int machineInstanceId = gameObject.GetInstanceID();
					Simulation.FiringInfo firingInfo = new Simulation.FiringInfo(machineInstanceId, firingDir, position);
					this.FiringDispatcher.Dispatch(ref firingInfo);
				}
			}
			catch (Exception ex)
			{
				Utility.Console.LogException(ex);
			}
		}
	}

	private bool IsMissing(GameObject machine)
	{
		return machine == null;
	}

	private MachineStateMessage message;
}
