using System;

internal sealed class FogController
{
    private PlatoonQueueState _state = PlatoonQueueState.NotQueued;

    public event Action<PlatoonQueueState> OnBattleStateReceived;

    public PlatoonQueueState GetState()
    {
        return _state;
    }

    public void UpdateFromPlatoon(ItemGroup2 platoon, string localName)
    {
        SetState(Evaluate(platoon, localName));
    }

    private static PlatoonQueueState Evaluate(ItemGroup2 platoon, string localName)
    {
        if (platoon == null || !platoon.IsCustom() || platoon.GetItems() == null)
        {
            return PlatoonQueueState.NotQueued;
        }
        bool anyQueued = false;
        bool localQueued = false;
        bool allQueued = true;
        foreach (auj member in platoon.GetItems())
        {
            if (member.ryc == auj.auk.Invited)
            {
                continue;
            }
            bool queued = member.ryc == auj.auk.InQueue;
            anyQueued |= queued;
            allQueued &= queued;
            if (string.Equals(member.memberUserName, localName, StringComparison.OrdinalIgnoreCase))
            {
                localQueued = queued;
            }
        }
        if (!anyQueued)
        {
            return PlatoonQueueState.NotQueued;
        }
        if (!localQueued)
        {
            return PlatoonQueueState.WaitingForLocalReadyStatus;
        }
        return allQueued ? PlatoonQueueState.ReadyForBattle : PlatoonQueueState.WaitingForRemoteReadyStatus;
    }

    private void SetState(PlatoonQueueState state)
    {
        _state = state;
        if (OnBattleStateReceived != null)
        {
            OnBattleStateReceived(state);
        }
    }
}
