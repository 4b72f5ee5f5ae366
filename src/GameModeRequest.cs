using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;
using Svelto.ServiceLayer;

internal sealed class GameModeRequest : Svelto.ServiceLayer.IAnswerOnComplete<bup>, global::aqi, global::Svelto.ServiceLayer.IServiceRequest
{
	private global::Svelto.ServiceLayer.IServiceAnswer<bup> answer;

	public GameModeRequest()
	{
	}

	public void Execute()
	{
		string first = ConfigurationHub.aesb;
		int number = (int)ConfigurationHub.aesc.Value;
		string second = ConfigurationHub.aesd;
		GameModeType value = ConfigurationHub.aese.Value;
		bup obj = new bup(first, number, second, value, ConfigurationHub.aesk);
		if (this.answer != null && this.answer.succeed != null)
		{
			this.answer.succeed(obj);
		}
	}

	public IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<bup> answer)
	{
		this.answer = answer;
		return this;
	}
}
