/*
 * Subscribes to team stats for every distinct id in the roster and forwards each update to a
 * TeamBaseStatsView, flagging whether the id matches the local user id. Subscriptions happen once,
 * when injection completes. SetStatsView must be called before the first stats callback, because
 * the update methods use the view without a null check.
 */
#pragma warning disable 109

using Utility;
using UnityEngine.EventSystems;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;
using UnityEngine.UI.StandaloneInput;
using UnityEngine.UI;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.ES.Legacy;
using Svelto.DataStructures;
using Simulation;
using Bolt;
using RPC;
using UnityEngine;
using BoltInternal;
using Svelto.Tasks;
using Fabric;
using Svelto.Observer;
using Svelto.Command;
using Svelto.Context;
using ExitGames.Client.Photon.LoadBalancing;
using Svelto.Command.Dispatcher;
using Svelto.ES;
using System.Runtime.Serialization.Formatters.Binary;
using Svelto.Tasks.Internal;
using Svelto.IoC;


internal sealed class TeamStatsBinder : IDependencyInjectable
{
	void IDependencyInjectable.OnDependenciesInjected()
	{
		uint localId = TeamProvider.GetLocalUserId();
		HashSet<int> ids = TeamProvider.GetDistinctIds();
		foreach (var id in ids)
		{
			// Both sides are widened to long, so an int id and the uint local id compare by
			// numeric value; a negative id never matches.
			if (id == (long) localId)
			{
				TeamStats.AddStatsListener(id, new TeamStatsService.StatsCallback(UpdateAlly));
			}
			else
			{
				TeamStats.AddStatsListener(id, new TeamStatsService.StatsCallback(UpdateEnemy));
			}
		}
	}

	[Inject]
	public TeamStatsService TeamStats
	{
		private get
		{
			return teamStats;
		}
		set
		{
			teamStats = value;
		}
	}

	[Inject]
	public PlayerRosterService TeamProvider
	{
		private get
		{
			return teamProvider;
		}
		set
		{
			teamProvider = value;
		}
	}

	public void SetStatsView(TeamBaseStatsView view)
	{
		statsView = view;
	}

	public void UpdateAlly(float value)
	{
		// true marks ally data; UpdateEnemy passes false.
		statsView.UpdateStats(true, value);
	}

	public void UpdateEnemy(float value)
	{
		statsView.UpdateStats(false, value);
	}

	private TeamBaseStatsView statsView;
	private TeamStatsService teamStats;
	private PlayerRosterService teamProvider;
}
