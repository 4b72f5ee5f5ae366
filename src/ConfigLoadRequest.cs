/*
 * Service request that answers with the avatar info map already held by the configuration hub;
 * SetAnswer must be called before Execute.
 */
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using System;

sealed class ConfigLoadRequest : IAnswerOnComplete<ReadOnlyDictionary<string, AvatarInfo>>, AvatarMapRequest, IServiceRequest
{
	public void Execute()
	{
		// Throws instead of answering while the map is not yet initialized.
		if (!ConfigurationHub.avatarInfos.isInitialized)
		{
			throw new Exception(StringResolver.ResolveString(1518595441));
		}

		_serviceAnswer.succeed(ConfigurationHub.avatarInfos);
	}

	public IServiceRequest SetAnswer(IServiceAnswer<ReadOnlyDictionary<string, AvatarInfo>> answer)
	{
		_serviceAnswer = answer;
		return this;
	}

	IServiceAnswer<ReadOnlyDictionary<string, AvatarInfo>> _serviceAnswer;
}
