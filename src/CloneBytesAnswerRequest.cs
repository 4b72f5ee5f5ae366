/*
 * Execute passes a fresh copy of the avatar bytes to the answer's succeed callback, so the
 * receiver cannot change the shared array. Nothing happens until SetAnswer has supplied one.
 */
using Bolt;
using Svelto.ServiceLayer;
using UdpKit;

internal sealed class CloneBytesAnswerRequest : IAnswerOnComplete<byte[]>, ICloneBytesAnswerRequest, IServiceRequest
{
	public void Execute()
	{
		if (this.answer != null && this.answer.succeed != null)
		{
			this.answer.succeed((byte[])ConfigurationHub.MyAvatarDataForEncryption.Clone());
		}
	}

	public IServiceRequest SetAnswer(IServiceAnswer<byte[]> answer)
	{
		this.answer = answer;
		return this;
	}

	private IServiceAnswer<byte[]> answer;
}
