/*
 * Answers a game-mode request locally, with no network call. Execute reads the lobby group id,
 * formation index, group name, game mode and avatar receipt time from ConfigurationHub. It wraps
 * them in a GroupServiceResponse and passes that to the succeed callback set through SetAnswer.
 */
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;
using Svelto.ServiceLayer;

internal sealed class GameModeRequest : Svelto.ServiceLayer.IAnswerOnComplete<GroupServiceResponse>, global::IGameModeRequest, global::Svelto.ServiceLayer.IServiceRequest
{
	private global::Svelto.ServiceLayer.IServiceAnswer<GroupServiceResponse> answer;

	public GameModeRequest()
	{
	}

	public void Execute()
	{
		string first = ConfigurationHub.CurrentLobbyGroupId;
		int number = (int)ConfigurationHub.CurrentLobbyGroupFormationIndex.Value;
		string second = ConfigurationHub.CurrentLobbyGroupName;
		GameModeType value = ConfigurationHub.CurrentGameModeType.Value;
		GroupServiceResponse obj = new GroupServiceResponse(first, number, second, value, ConfigurationHub.TimeOfAvatarReceipt);
		// Without a prior SetAnswer, the response is built and then dropped.
		if (this.answer != null && this.answer.succeed != null)
		{
			this.answer.succeed(obj);
		}
	}

	public IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<GroupServiceResponse> answer)
	{
		this.answer = answer;
		return this;
	}
}
