/// <summary>
/// Base request that is queued on PhotonRequestQueue, wrapped in a RequestHandler, rather than sent
/// at once, with operation code 0; CancelRequest flushes that shared queue.
/// </summary>
internal abstract class NetworkRequest<T0> : QuitOnFailureRequest<T0>
{
	public NetworkRequest(string zoneName, string questNodeId, int questContentRevision) : base(zoneName, questNodeId, questContentRevision)
	{
	}

	protected override byte GetOperationCode()
	{
		return 0;
	}

	public override void Execute()
	{
		PhotonRequestQueue.GetInstance().Enqueue(new RequestHandler(this));
	}

	protected void CancelRequest()
	{
		PhotonRequestQueue.GetInstance().Flush();
	}
}
