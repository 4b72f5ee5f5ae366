/// <summary>
/// Connects network events to commands. The constructor creates a CommandDispatcher2 and makes
/// itself the network event manager of the EventRouterClientUnity from the service locator.
/// RegisterCommand maps an event to a command and records the payload type for that event, and
/// SendEvent serializes a payload and passes the bytes to the router. ReceiveEvent looks up the
/// recorded type, builds a payload from the bytes, tags it with the sender's index and broadcasts
/// it. When the recorded type is not a SerializableBase, it broadcasts with no argument.
/// </summary>
internal sealed class NetworkEventDispatcher : global::NetworkEventSender
{
	private global::CommandDispatcher2 commandDispatcher;

	private global::EventRouterClientUnity eventRouter;

	/// <summary>
	/// Maps each event to its payload type; typeof(object) marks an event registered without one.
	/// ReceiveEvent ignores events that are not in this map.
	/// </summary>
	private readonly global::System.Collections.Generic.Dictionary<global::NetworkEvents.NetworkEvent, global::System.Type> eventTypes = new global::System.Collections.Generic.Dictionary<global::NetworkEvents.NetworkEvent, global::System.Type>();

	private global::ObjectIndexRegistry objectIndexRegistry;

	[global::Svelto.IoC.Inject]
	public global::ObjectIndexRegistry Serializer
	{
		private get
		{
			return this.objectIndexRegistry;
		}
		set
		{
			this.objectIndexRegistry = value;
		}
	}

	public NetworkEventDispatcher()
	{
		this.commandDispatcher = new global::CommandDispatcher2();
		this.eventRouter = global::ServiceLocator.GetInstance().Resolve<global::EventRouterClientUnity>();
		this.eventRouter.networkEventManager = this;
	}

	public void RegisterCommand(global::NetworkEvents.NetworkEvent networkEvent, global::Svelto.Command.ICommand command)
	{
		this.commandDispatcher.Dispatch<global::NetworkEvents.NetworkEvent>(networkEvent, command);
		// The untyped overload never overwrites an entry, so registering a typed command and then
		// an untyped one for the same event keeps the payload type.
		if (!this.eventTypes.ContainsKey(networkEvent))
		{
			this.eventTypes.Add(networkEvent, typeof(object));
		}
	}

	public void RegisterCommand<T>(global::NetworkEvents.NetworkEvent networkEvent, global::Svelto.Command.ICommand command) where T : global::SerializableBase
	{
		this.commandDispatcher.Dispatch<global::NetworkEvents.NetworkEvent>(networkEvent, command);
		// The typed overload replaces any earlier entry, so the last typed registration decides
		// how every payload of that event is decoded.
		if (this.eventTypes.ContainsKey(networkEvent))
		{
			this.eventTypes[networkEvent] = typeof(T);
		}
		else
		{
			this.eventTypes.Add(networkEvent, typeof(T));
		}
	}

	public void SendEvent(global::NetworkEvents.NetworkEvent networkEvent, global::SerializableBase networkEventParameters)
	{
		byte[] parametersData = networkEventParameters.Serialize();
		this.eventRouter.SendRemoteEvent(networkEvent, parametersData);
	}

	public void SendEventNow(global::NetworkEvents.NetworkEvent networkEvent, global::SerializableBase networkEventParameters)
	{
		this.SendEvent(networkEvent, networkEventParameters);
	}

	public void ReceiveEvent<T>(global::NetworkEvents.NetworkEvent networkEvent, T connectedTo, byte[] data)
	{
		if (this.eventTypes.ContainsKey(networkEvent))
		{
			if (typeof(global::SerializableBase).IsAssignableFrom(this.eventTypes[networkEvent]))
			{
				// The payload type is built through a constructor that takes the byte array.
				// Activator throws MissingMethodException when the type has no matching public
				// constructor.
				global::SerializableBase parameters = System.Activator.CreateInstance(this.eventTypes[networkEvent], new object[]
				{
					data
				}) as global::SerializableBase;
				// senderPlayerId is the index that ObjectIndexRegistry reports for the connection
				// object.
				parameters.senderPlayerId = this.Serializer.IndexOf<T>(connectedTo);
				global::Utility.Console.Log(global::StringResolver.ResolveString(1518542985) + this.eventTypes[networkEvent]);
				this.commandDispatcher.Broadcast<global::NetworkEvents.NetworkEvent>(networkEvent, new object[]
				{
					parameters
				});
			}
			else
			{
				this.commandDispatcher.Broadcast<global::NetworkEvents.NetworkEvent>(networkEvent);
			}
		}
	}

	public void ReceiveEvent<T>(global::NetworkEvents.NetworkEvent networkEvent, T connectedTo, string data)
	{
		// The string overload expects Base64 text; Convert.FromBase64String throws FormatException
		// for invalid input.
		byte[] parametersData = global::System.Convert.FromBase64String(data);
		this.ReceiveEvent<T>(networkEvent, connectedTo, parametersData);
	}
}
