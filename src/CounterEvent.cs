/// <summary>
/// Handles Photon event code 5 by reading parameter 8 as an int and passing it to achm.
/// </summary>
internal sealed class CounterEvent : PhotonCallbackEventHandler<int>, hv, RandomSeedMessage, IEventHandler<int> {
    public CounterEvent() : base() {}

    public override int GetHandledEventCode() => 5;

    protected override void HandleEvent(ExitGames.Client.Photon.EventData eventData) {
        int value = (int)eventData.Parameters[(byte)8];
        achm(value);
    }
}
