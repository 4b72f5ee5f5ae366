/*
 * Registers, with the service layer factory, which concrete request class to build for each
 * requested type.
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


internal sealed class ServiceRequestRelations : Svelto.ServiceLayer.ServiceRequestFactory, IFactoryRegistry, Svelto.ServiceLayer.IServiceRequestFactory
{
	public ServiceRequestRelations()
	{
		// Each call maps the first type argument to the second. The three-argument forms carry a
		// third type, LabelInfo or int, whose role is defined by ServiceRequestFactory.
		AddRelation<IAccountRequest, LoadAccountRequest>();
		AddRelation<IOperationRequest, ProfileUpdateRequest, LabelInfo>();
		AddRelation<IPhotonRequest, ServerOperationRequest>();
		AddRelation<CpuLoadRequest, PlayerIdRequest, int>();
	}
}
