/// <summary>
/// Reacts to the PlatoonDisbanded social event and reads parameter 16 as the platoon id. If the
/// stored current platoon is custom and has that id, it is replaced by a newly constructed
/// ItemGroup2, and a clone of it is passed to the registered callback. Events for other platoons
/// change nothing.
/// </summary>
internal sealed class PlatoonDisbandedHandler : CallbackBase<ItemGroup2>, IEventHandler<ItemGroup2>, IEventReceiver, IPlatoonListener {
    public override SocialServiceLayer.Photon.SocialEventCode GetEventCode() {
        return SocialServiceLayer.Photon.SocialEventCode.PlatoonDisbanded;
    }
    protected override void HandleEvent(ExitGames.Client.Photon.EventData eventData) {
        string platoonId = (string)eventData.Parameters[(byte)16];
        if (InviteRegistry.currentPlatoon.IsCustom() && InviteRegistry.currentPlatoon.GetId() == platoonId) {
            InviteRegistry.currentPlatoon = new ItemGroup2();
            Invoke((ItemGroup2)InviteRegistry.currentPlatoon.Clone());
        }
    }
    internal void RegisterListener(System.Action<ItemGroup2> listener) {
        SetCallback(listener);
    }
}
