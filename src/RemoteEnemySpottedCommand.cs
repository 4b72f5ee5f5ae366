/*
 * Forwards an enemy-spotted event to the sender's teammates. Execute finds the sender's team and
 * copies that team's player IDs. It then removes the sender, appends transformCode and dispatches
 * RemoteEnemySpotted to those recipients with the received data.
 */
using System.Collections.Generic;
using Svelto.Command;
using Svelto.IoC;

sealed class RemoteEnemySpottedCommand : IInjectableCommand<object>
{
    ByteValueSerializer _data;

    [Inject]
    public SpottedEnemyTracker TrackingService { private get; set; }

    [Inject]
    public NetworkEventDispatcher3 EventDispatcher { private get; set; }

    [Inject]
    public ITargetRegistry TargetingService { private get; set; }

    public ICommand Inject(object data)
    {
        _data = data as ByteValueSerializer;

        return this;
    }

    public void Execute()
    {
        int teamId = TargetingService.GetTargetTeam(TargetType.Player, _data.senderPlayerId);
        List<int> recipients = new List<int>(TargetingService.GetTargetIdsOnTeam(TargetType.Player, teamId));

        // For team IDs 2, 5, 7, sender 5 and transformCode 9, the recipients become 2, 7, 9.
        recipients.Remove(_data.senderPlayerId);
        recipients.Add(_data.transformCode);

        EventDispatcher.OnIntArrayReceived(NetworkEvents.NetworkEvent.RemoteEnemySpotted, recipients.ToArray(), _data);
    }
}
