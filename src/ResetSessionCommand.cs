/*
 * Command that restarts a session from a SessionData: it sets and starts the timer, resets battle
 * status, and notifies listeners.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ResetSessionCommand : IInjectableCommand<object>
{
	SessionData _sessionData;

	[Inject]
	public GameTimer Session { private get; set; }

	[Inject]
	public BattleStatusSource Save { private get; set; }

	[Inject]
	public FrameworkEvents Profile { private get; set; }

	public ICommand Inject (object param)
	{
		_sessionData = param as SessionData;

		return this;
	}

	public void Execute()
	{
		// Inject must run first; a parameter that is not a SessionData leaves _sessionData null.
		Session.SetRemainingTime(_sessionData.remainingTime);
		Session.Begin();
		Save.ResetStatus();
		Profile.NotifySessionReset();
	}
}
