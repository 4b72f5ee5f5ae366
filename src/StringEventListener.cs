using ExitGames.Client.Photon;

internal sealed class StringEventListener : StringEventBase<string>, IEventHandler<string>, IStringHandler<string>, IEventFilter, IEventReceiver
{
	protected override void HandleEvent(EventData eventData)
	{
		string messageBody = (string)eventData.Parameters[2];
		this.Trigger(messageBody);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetEventCode()
	{
		return 1;
	}
}
