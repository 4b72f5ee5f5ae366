/*
 * Handles Photon event code 6 by invoking the base class's achm callback with a fixed string.
 */
using ExitGames.Client.Photon;

internal sealed class StringEventHandler : PhotonCallbackEventHandler<string>, IEventHandler<string>, IPhotonEventListener, KickedMessage, IEventReceiver
{
    public StringEventHandler()
    {
    }

    public override int GetHandledEventCode()
    {
        return 6;
    }

    /// <summary>
    /// The contents of the incoming event data are not read.
    /// </summary>
    protected override void HandleEvent(EventData a)
    {
        string text = string.Empty;
        this.achm(text);
    }
}
