/*
 * Local request that answers with a two-element array: the active slot id, then the first other id
 * from ConfigurationHub.SlotIds, or -1 when there is none.
 */
using Svelto.ServiceLayer;

internal sealed class SlotIdRequest : IAnswerOnComplete<int[]>, IRequestHandler, IServiceRequest
{
	private IServiceAnswer<int[]> answer;

	public void Execute()
	{
		int num = ConfigurationHub.ActiveSlotId.Value;
		int value = -1;
		global::System.Collections.Generic.HashSet<int>.Enumerator enumerator = ConfigurationHub.SlotIds.GetEnumerator();
		while (enumerator.MoveNext() && value < 0)
		{
			if (num != enumerator.Current)
			{
				value = enumerator.Current;
			}
		}
		int[] obj = new int[2]
		{
			num,
			value
		};
		// Only the success callback is ever invoked, and nothing is called if no answer or success
		// delegate was set.
		if (this.answer != null && this.answer.succeed != null)
		{
			this.answer.succeed(obj);
		}
	}

	public IServiceRequest SetAnswer(IServiceAnswer<int[]> answer)
	{
		this.answer = answer;
		return this;
	}
}
