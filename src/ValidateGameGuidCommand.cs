/*
 * Sends one ValidateGameGuid network event carrying the session's game GUID, the current username
 * and the whole seconds since the session's server-set time.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ValidateGameGuidCommand : ICommand
{
	[Inject]
	internal NetworkEventSender Network
	{
		private get
		{
			return network;
		}
		set
		{
			network = value;
		}
	}

	[Inject]
	internal IEffectsPool Session
	{
		private get
		{
			return session;
		}
		set
		{
			session = value;
		}
	}

	public void Execute()
	{
		// The cast to uint drops the fraction, so 90.7 seconds is sent as 90.
		Network.SendEvent( NetworkEvents.NetworkEvent.ValidateGameGuid , new ServerEndpoint(Session.GetGameGuid(),Authentication.User.Instance().Username,(uint) ((System.DateTime.UtcNow - Session.GetServerSetTime()).TotalSeconds ) ));
	}

	private NetworkEventSender network;

	private IEffectsPool session;
}
