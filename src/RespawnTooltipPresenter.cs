/*
 * Turns target-destroyed notifications about the local player into a delayed status event. After
 * injection it listens to the damage events. When the reported actor is the local player, a
 * coroutine waits three seconds, checks that some player target is on the local team, then raises
 * OnPlayerLevelUp and plays a tooltip sound. Framework initialization builds and hides a tooltip
 * object; destruction removes the listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal sealed class RespawnTooltipPresenter : TargetBehaviour, IDependencyInjectable, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
	private Action<int, bool> OnPlayerLevelUp;

	[MethodImpl(MethodImplOptions.Synchronized)]
	private void AddOnPlayerLevelUp(Action<int, bool> action)
	{
		OnPlayerLevelUp += action;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	private void RemoveOnPlayerLevelUp(Action<int, bool> action)
	{
		OnPlayerLevelUp -= action;
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		RespawnNotifier.AddTargetDestroyedListener(new Action<int, int>(OnPlayerLevelUpCallback));
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		GameObject tooltip = GameObjectFactory.Build(StringResolver.ResolveString(1518561123));
		tooltip.SetActive(false);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		RespawnNotifier.RemoveTargetDestroyedListener(new Action<int, int>(OnPlayerLevelUpCallback));
	}

	[Inject]
	internal CubeDamageEvents RespawnNotifier { private get; set; }

	[Inject]
	internal CommandBuilder CommandFactory { private get; set; }

	[Inject]
	internal PlacementRules PlayerTargetRegistry { private get; set; }

	[Inject]
	internal ITargetRegistry TargetLookup { private get; set; }

	[Inject]
	internal IGameObjectFactory GameObjectFactory { private get; set; }

	public void AddStatusListener(Action<int, bool> action)
	{
		OnPlayerLevelUp += action;
	}

	public void RemoveStatusListener(Action<int, bool> action)
	{
		OnPlayerLevelUp -= action;
	}

	/// <summary>
	/// The second callback value is what the coroutine receives, and it later becomes the first
	/// event argument.
	/// </summary>
	private void OnPlayerLevelUpCallback(int actorId, int addXP)
	{
		if (TargetLookup.IsLocalPlayer(TargetType.Player, actorId))
		{
			TaskRunner.Instance.Run(PlayerLevelUpUpdate(3f, addXP), true);
		}
	}

	/// <summary>
	/// Counts down by frame delta time and yields once per frame; at 60 frames per second three
	/// seconds is about 180 frames.
	/// </summary>
	private IEnumerator PlayerLevelUpUpdate(float time, int actorId)
	{
		while ((time -= Time.deltaTime) > 0f)
		{
			yield return null;
		}
		if (IsPlayerInLevelUpGUI())
		{
			PlayerLevelUp(actorId, true);
		}
	}

	/// <summary>
	/// True as soon as any listed player target is on the local team; false when the list is empty.
	/// </summary>
	private bool IsPlayerInLevelUpGUI()
	{
		IList<int> ids = PlayerTargetRegistry.wmv(TargetType.Player);
		for (int i = 0; i < ids.Count; i++)
		{
			if (TargetLookup.IsOnLocalTeam(TargetType.Player, ids[i]))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The sound plays only when a subscriber exists. The bonus flag picks appear or disappear, and
	/// the coroutine always passes true.
	/// </summary>
	private void PlayerLevelUp(int xp, bool bonus)
	{
		if (OnPlayerLevelUp != null)
		{
			OnPlayerLevelUp(xp, bonus);
			ReplayPlayerLevelUp(bonus);
		}
	}

	private void ReplayPlayerLevelUp(bool fromBonus)
	{
		if (fromBonus)
		{
            Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipAppear), Fabric.EventAction.PlaySound);
		}
		else
		{
            Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipDisappear), Fabric.EventAction.PlaySound);
		}
	}

	private void FlushBonus()
	{
		SendBonusFlushCommand command = CommandFactory.Build<SendBonusFlushCommand>();
		command.Execute();
	}
}
