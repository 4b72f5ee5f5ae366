/*
 * Chat presenter whose only own channel is a simulation channel for the local team, created once
 * the target registry reports ready. The global and team commands both switch to that channel and
 * differ only in the teamChatSelected flag. That flag decides whether outgoing messages go through
 * SendPlatoonMessage or the base send path, and what IsSimulationSession reports.
 */
using System;

internal sealed class TeamChatChannel : ChatPresenterBase, IDependencyInjectable
{
    private ChatChannels teamChannel;

    private ITargetRegistry dispatcher;

    private IEffectsPool teamNameSource;

    private bool teamChatSelected = true;

    /// <summary>
    /// Stays -1 until the registry is ready, so IsLocalSlot is false for every team index before
    /// then.
    /// </summary>
    private int localTeam = -1;

    public TeamChatChannel()
    {
    }

    /// <summary>
    /// Base initialization is deferred until the injected properties are set.
    /// </summary>
    void IDependencyInjectable.OnDependenciesInjected()
    {
        this.Initialize();
    }

    [Svelto.IoC.Inject]
    internal ITargetRegistry Dispatcher
    {
        private get
        {
            return this.dispatcher;
        }
        set
        {
            this.dispatcher = value;
        }
    }

    [Svelto.IoC.Inject]
    internal IEffectsPool TeamNameSource
    {
        private get
        {
            return this.teamNameSource;
        }
        set
        {
            this.teamNameSource = value;
        }
    }

    public override ChatType DefaultChatType()
    {
        return ChatType.Team;
    }

    internal override bool IsChatFocused()
    {
        // Reference comparison: true only while the team channel exists and is the current
        // channel.
        return this.teamChannel != null && this.currentChannel != null && (object)this.currentChannel == (object)this.teamChannel;
    }

    protected override void RefreshChatState()
    {
        // The client id is read now, before waiting, and that value names the channel even if the
        // registry becomes ready later.
        string clientId = this.TeamNameSource.GetClientId();
        this.Dispatcher.WhenReady(new Action(delegate()
        {
            this.localTeam = this.Dispatcher.GetLocalTeam();
            this.teamChannel = this.CreateChannel(ChatChannels.ChannelType.Simulation, clientId, this.localTeam);
            this.SetCurrentChannel(this.teamChannel);
        }));
    }

    internal bool IsLocalSlot(int a)
    {
        return this.localTeam == a;
    }

    protected override void ClearGlobalChannel()
    {
        if (this.teamChannel != null)
        {
            // Unregisters with true and drops the reference, so HasGlobalChannel and
            // HasTeamChannel report false afterwards.
            this.ChannelCollection.UnregisterChannel(this.teamChannel, true);
            this.teamChannel = null;
        }
    }

    protected override void SendToGlobal()
    {
        if (this.teamChannel == null)
        {
            Utility.Console.LogWarning(StringResolver.ResolveString(1518561216));
            return;
        }
        this.teamChatSelected = false;
        // If the team channel is not current it becomes current; otherwise only the enabled
        // toggles are refreshed from platoon and friend-slot state.
        if ((object)this.currentChannel != (object)this.teamChannel)
        {
            this.SetCurrentChannel(this.teamChannel);
            return;
        }
        else
        {
            this.ChatStore.UpdateEnabledToggles(this.HasPlatoonChannel(), this.FriendChannels.GetSlotOccupancy());
            return;
        }
    }

    protected override void SendToTeam()
    {
        if (this.teamChannel == null)
        {
            Utility.Console.LogWarning(StringResolver.ResolveString(1518561216));
            return;
        }
        this.teamChatSelected = true;
        if ((object)this.currentChannel != (object)this.teamChannel)
        {
            this.SetCurrentChannel(this.teamChannel);
            return;
        }
        else
        {
            this.ChatStore.UpdateEnabledToggles(this.HasPlatoonChannel(), this.FriendChannels.GetSlotOccupancy());
            return;
        }
    }

    protected override bool HasGlobalChannel()
    {
        return this.teamChannel != null;
    }

    protected override bool HasTeamChannel()
    {
        return this.teamChannel != null;
    }

    /// <summary>
    /// teamChatSelected starts true, so messages use SendPlatoonMessage until SendToGlobal runs.
    /// </summary>
    protected override void SendChatMessage(string a, string b)
    {
        if (this.teamChatSelected)
        {
            this.SendPlatoonMessage(a, b);
        }
        else
        {
            base.SendChatMessage(a, b);
        }
    }

    protected override bool IsSimulationSession()
    {
        return this.teamChatSelected;
    }
}
