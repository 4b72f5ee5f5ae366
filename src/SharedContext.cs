/// <summary>
/// Lazily created single instance holding the inherited sceneContext as a ChatPeer: AddItem queues
/// handlers and recreates the peer if it is null, RemoveItem unsubscribes a group by id, and Clear
/// drops pending requests.
/// </summary>
internal sealed class SharedContext : SingletonBase
{
	private static SharedContext _instance;

	private SharedContext()
	{
		sceneContext = new ChatPeer();
	}

	public static SharedContext GetInstance()
	{
		if (_instance == null)
		{
			_instance = new SharedContext();
		}
		return _instance;
	}

	public void AddItem(RequestHandler handler)
	{
		if (sceneContext == null)
		{
			sceneContext = new ChatPeer();
		}
		sceneContext.Enqueue(handler);
	}

	public CommandRouterBase GetItems()
	{
		return sceneContext;
	}

	public void RemoveItem(ItemGroup2 group)
	{
		(sceneContext as ChatPeer).Unsubscribe(group.GetId());
	}

	public void Clear()
	{
		sceneContext.ClearRequests();
	}
}
