using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// platoon event postman
/// </summary>
sealed class PlatoonLeaderChangeHandler : CallbackBase<ItemGroup2>, ISocialEventListener, IEventHandler<ItemGroup2>, IEventReceiver
{
    public override SocialEventCode GetEventCode()
    {
        return SocialEventCode.PlatoonLeaderChanged;
    }

    protected override void HandleEvent(EventData photonEvent)
    {
        var platoonLeaderName = (string)photonEvent.Parameters[(byte)SocialParameterCode.PlatoonLeader];

        InviteRegistry.platoon.SetName(platoonLeaderName);

        Invoke((ItemGroup2)InviteRegistry.platoon.Clone());
    }

    internal void RegisterCallback(Action<ItemGroup2> callback)
    {
        SetCallback(callback);
    }
}
