internal sealed class SharedContext : SingletonBase
{
	private static SharedContext _instance;

	private SharedContext()
	{
		sceneContext = new cfh();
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
			sceneContext = new cfh();
		}
		sceneContext.Enqueue(handler);
	}

	public CommandRouterBase GetItems()
	{
		return sceneContext;
	}

	public void RemoveItem(ItemGroup2 group)
	{
		(sceneContext as cfh).aexe(group);
	}

	public void Clear()
	{
		sceneContext.ClearRequests();
	}
}
