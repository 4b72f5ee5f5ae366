/// <summary>
/// Handles Photon event code 3. It reads a string from parameter 2, bytes from 4, a string from 6
/// and bytes from 9, builds MachineSpawnData from them and passes it to achm.
/// </summary>
internal sealed class PlayerProfileEvent : PhotonCallbackEventHandler<MachineSpawnData>, MachineSpawnMessage, IEventHandler<MachineSpawnData> {
    public PlayerProfileEvent() : base() {}

    public override int GetHandledEventCode() => 3;

    protected override void HandleEvent(ExitGames.Client.Photon.EventData eventData) {
        string name = (string)eventData.Parameters[(byte)2];
        byte[] images = (byte[])eventData.Parameters[(byte)4];
        string extra = (string)eventData.Parameters[(byte)6];
        byte[] bytes = (byte[])eventData.Parameters[(byte)9];
        MachineSpawnData profile = new MachineSpawnData(name, images, bytes, extra);
        achm(profile);
    }
}
