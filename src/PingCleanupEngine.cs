/*
 * Times out the spawned objects tracked by the PingHoldInput component and destroys them. Each
 * object reported by spawnEvents is stamped with the current time in the component's fade timers.
 * Every Tick counts down the component's elapsed value, then sweeps both its fade-timer and
 * expiry-time dictionaries, removing and destroying entries older than the component's fade-out
 * speed. Tick and OnSpawned assume a PingHoldInput has been added.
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
using System;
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


internal sealed class PingCleanupEngine : IDependencyInjectable, Svelto.ES.Legacy.IEngine, Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase
{
	void IDependencyInjectable.OnDependenciesInjected()
	{
		spawnEvents.zmp(new System.Action<UnityEngine.GameObject>(OnSpawned));
	}

	[Inject]
	private GameObjectPool pool
	{
		get
		{
			return poolField;
		}
		set
		{
			poolField = value;
		}
	}

	[Inject]
	private FloatBroadcaster broadcaster
	{
		get
		{
			return broadcasterField;
		}
		set
		{
			broadcasterField = value;
		}
	}

	[Inject]
	private SpawnEventSource spawnEvents
	{
		get
		{
			return spawnEventsField;
		}
		set
		{
			spawnEventsField = value;
		}
	}

	public System.Type[] AcceptedComponents()
	{
		var t = new System.Type[1];
		t[0] = typeof (PingHoldInput);
		return t;
	}

	public void Add(Svelto.ES.Legacy.IComponent component)
	{
		if ((object) component is PingHoldInput)
		{
			holdInput = (object) component as PingHoldInput;
		}
	}

	public void Remove(Svelto.ES.Legacy.IComponent component)
	{
		if ((object) component is PingHoldInput)
		{
			holdInput = null;
		}
	}

	public void Tick(float deltaTime)
	{
		// Elapsed is reduced only while it is positive, so it stops at or just below zero instead
		// of sinking further.
		if (holdInput.GetElapsed() > 0f)
		{
			holdInput.SetElapsed(holdInput.GetElapsed() - deltaTime);
		}
		// Both dictionaries are swept by the same age rule.
		CleanupFirstList();
		CleanupSecondList();
	}

	private void CleanupSecondList()
	{
		System.Collections.Generic.Dictionary<UnityEngine.GameObject, float> spawned = holdInput.GetExpiryTimes();
		RemoveExpired(spawned);
	}

	private void CleanupFirstList()
	{
		System.Collections.Generic.Dictionary<UnityEngine.GameObject, float> spawned = holdInput.GetFadeTimers();
		RemoveExpired(spawned);
	}

	private void RemoveExpired(System.Collections.Generic.Dictionary<UnityEngine.GameObject, float> spawned)
	{
		if (spawned.Count > 0)
		{
			int i;
			// Values are Time.time stamps. An entry stamped at 10.0 with a fade-out of 2 expires
			// at time 12.0 or later.
			float now = UnityEngine.Time.time;
			foreach (var entry in spawned)
			{
				// Null keys, including Unity objects already destroyed, which compare equal to
				// null, are skipped and left in the dictionary.
				if (entry.Key != null && now - entry.Value >= holdInput.GetFadeOutSpeed())
				{
					// Removal waits for a second pass because a Dictionary cannot be modified
					// while it is enumerated.
					expired.Add(entry.Key);
				}
			}
			if (expired.Count > 0)
			{
				for (i = 0; i < expired.Count; i++)
				{
					UnityEngine.GameObject target = expired[i];
					spawned.Remove(target);
					UnityEngine.Object.Destroy(target);
				}
				// expired is a scratch list reused by both sweeps and cleared after each one.
				expired.Clear();
			}
		}
	}

	private void OnSpawned(UnityEngine.GameObject spawnedObject)
	{
		holdInput.AddFadeTimer(spawnedObject, UnityEngine.Time.time);
	}

	private PingHoldInput holdInput;
	private System.Collections.Generic.List<UnityEngine.GameObject> expired = new System.Collections.Generic.List<UnityEngine.GameObject>();
	private GameObjectPool poolField;
	private FloatBroadcaster broadcasterField;
	private SpawnEventSource spawnEventsField;
}
