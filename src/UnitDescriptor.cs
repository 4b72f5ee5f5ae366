/*
 * Entity descriptor whose entities get a single OwnerNode, built from the components passed to the
 * constructor.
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
using ES = Svelto.ES;


internal sealed class UnitDescriptor : ES.EntityDescriptor
{
	private static readonly ES.INodeBuilder[] nodeBuilders;

	static UnitDescriptor()
	{
		// The builder array is created once in the static constructor and shared by every
		// instance.
		nodeBuilders = new ES.INodeBuilder[] { new ES.NodeBuilder<OwnerNode>() };
	}

	/// <summary>
	/// The params components are handed to the base class along with the shared builders.
	/// </summary>
	public UnitDescriptor(params object[] components) : base(nodeBuilders, components)
	{
	}
}
