/*
 * Handles Photon events with code 1, taking parameter 2 as a string and passing it to achm; a
 * value there that is not a string makes the cast throw.
 */
using ExitGames.Client.Photon;

internal sealed class StringEventListener : PhotonCallbackEventHandler<string>, IEventHandler<string>, IStringHandler<string>, IEventFilter, IEventReceiver
{
	protected override void HandleEvent(EventData eventData)
	{
		string messageBody = (string)eventData.Parameters[2];
		this.achm(messageBody);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetHandledEventCode()
	{
		return 1;
	}
}
