/*
 * Executing a request wraps it in a RequestHandler and queues it on the shared RequestHub, which
 * subclasses can flush.
 */
using UnityEngine;

internal abstract class PhotonRequestBase : AnswerableServiceRequest
{
	public PhotonRequestBase(string name, string operation, int code)
		: base(name, operation, code)
	{
	}

	protected override byte GetDefaultKind()
	{
		return 0;
	}

	public override void Execute()
	{
		PhotonRequestQueue.GetInstance().Enqueue(new RequestHandler(this));
	}

	protected void FlushQueue()
	{
		PhotonRequestQueue.GetInstance().Flush();
	}
}
