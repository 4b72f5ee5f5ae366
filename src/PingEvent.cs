/*
 * Multicast event for pings that carry a position, a PingType and a sender id. It starts from a
 * shared do-nothing delegate, so RaisePing works with no listeners attached. Listeners are added
 * and removed through synchronized methods.
 */
#pragma warning disable 109

using Utility;
using UnityEngine.EventSystems;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;
using UnityEngine.UI.StandaloneInput;
using UnityEngine.UI;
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


internal sealed class PingEvent
{
	private System.Action<UnityEngine.Vector3, Simulation.PingType, int> handlers;
	private static System.Action<UnityEngine.Vector3, Simulation.PingType, int> noOpHandler;

	public PingEvent()
	{
		if (noOpHandler == null)
		{
			noOpHandler = new System.Action<UnityEngine.Vector3, Simulation.PingType, int>(DoNothing);
		}
		handlers = noOpHandler;
	}

	/// <summary>
	/// MethodImplOptions.Synchronized locks on the instance, so concurrent add and remove calls do
	/// not lose updates. RaisePing takes no lock and invokes whatever delegate it reads.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddPingListener(System.Action<UnityEngine.Vector3, Simulation.PingType, int> listener)
	{
		handlers += listener;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemovePingListener(System.Action<UnityEngine.Vector3, Simulation.PingType, int> listener)
	{
		// The private no-op delegate cannot be removed from outside, so handlers stays non-null.
		handlers -= listener;
	}

	public void RaisePing(UnityEngine.Vector3 position, Simulation.PingType type, int senderId)
	{
		handlers(position, type, senderId);
	}

	private static void DoNothing(UnityEngine.Vector3 position, Simulation.PingType type, int senderId)
	{
	}
}
