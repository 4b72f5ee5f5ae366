/*
 * Connects network events to commands. Commands registered per NetworkEvent are broadcast when
 * matching bytes arrive, and outgoing SerializableBase payloads are serialized and sent reliably
 * or unreliably. A typed registration records which payload type to rebuild from received bytes;
 * an untyped one records object, so those events broadcast with no payload. The constructor hands
 * the bridge to the router taken from the service locator.
 */
using System;
using System.Collections.Generic;
using NetworkEvents;
using Svelto.Command;
using Svelto.IoC;

internal sealed class NetworkEventBridge : NetworkEventSender
{
	[Inject]
	public ObjectIndexRegistry Serializer
	{
		private get
		{
			return this.serializer;
		}
		set
		{
			this.serializer = value;
		}
	}

	public NetworkEventBridge()
	{
		this.commandDispatcher = new CommandDispatcher2();
		this.eventRouter = ServiceLocator.GetInstance().Resolve<EventRouterClientBolt>();
		this.eventRouter.networkEventManager = this;
	}

	public void RegisterCommand(NetworkEvent eventType, ICommand command)
	{
		this.commandDispatcher.Dispatch<NetworkEvent>(eventType, command);
		// An earlier typed registration keeps its type; an untyped registration never overwrites
		// it.
		if (!this.eventDataTypes.ContainsKey(eventType))
		{
			this.eventDataTypes[eventType] = typeof(object);
		}
	}

	public void RegisterCommand<T>(NetworkEvent eventType, ICommand command) where T : SerializableBase
	{
		this.commandDispatcher.Dispatch<NetworkEvent>(eventType, command);
		this.eventDataTypes[eventType] = typeof(T);
	}

	public void SendEvent(NetworkEvent eventType, SerializableBase data)
	{
		byte[] bytes = data.Serialize();
		this.eventRouter.SendRemoteEventReliable(eventType, bytes);
	}

	public void SendEventNow(NetworkEvent eventType, SerializableBase data)
	{
		byte[] bytes = data.Serialize();
		this.eventRouter.SendRemoteEventUnreliable(eventType, bytes);
	}

	public void ReceiveEvent<T>(NetworkEvent eventType, T sender, byte[] networkBytes)
	{
		// Events that were never registered are dropped.
		if (this.eventDataTypes.ContainsKey(eventType))
		{
			if (typeof(SerializableBase).IsAssignableFrom(this.eventDataTypes[eventType]))
			{
				// The registered type needs a constructor that takes the byte array. The new
				// payload gets the sender's index from the injected registry before it is
				// broadcast.
				SerializableBase networkData = Activator.CreateInstance(this.eventDataTypes[eventType], new object[]
				{
					networkBytes
				}) as SerializableBase;
				networkData.senderPlayerId = this.Serializer.IndexOf<T>(sender);
				this.commandDispatcher.Broadcast<NetworkEvent>(eventType, new object[]
				{
					networkData
				});
			}
			else
			{
				this.commandDispatcher.Broadcast<NetworkEvent>(eventType);
			}
		}
	}

	private CommandDispatcher2 commandDispatcher;

	private EventRouterClientBolt eventRouter;

	private ObjectIndexRegistry serializer;

	private Dictionary<NetworkEvent, Type> eventDataTypes = new Dictionary<NetworkEvent, Type>();
}
