/*
 * Runs a chat presenter whose only channel is a mothership channel: it reports a global channel
 * but no team channel, and sending to team throws. SelectMothership creates that channel when the
 * collection holds none, makes it current and posts a system message. The world listeners
 * registered here react to joins and renames by leaving the old channel and selecting one under
 * the new name. Connection loss removes the channel, reconnection selects it again, and the world
 * flag controls chat visibility.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class MothershipController : ChatPresenterBase, IDependencyInjectable
{
    private ChatChannels mothershipChannel;
    private string mothershipChannelName;

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Initialize();
    }

    internal override bool IsChatFocused()
    {
        return false;
    }

    protected override void RefreshChatState()
    {
        SelectMothership(null);
    }

    protected override void ClearGlobalChannel()
    {
        LeaveMothershipChannel(false);
    }

    protected override void SendToGlobal()
    {
        if (mothershipChannel != null && !ReferenceEquals(currentChannel, mothershipChannel))
        {
            SetCurrentChannel(mothershipChannel);
        }
    }

    protected override bool HasGlobalChannel()
    {
        return true;
    }

    protected override bool HasTeamChannel()
    {
        return false;
    }

    protected override void OnConnectionLost(object sender, EventArgs e)
    {
        LeaveMothershipChannel(true);
        base.OnConnectionLost(sender, e);
    }

    protected override void OnReconnected(object sender, EventArgs e)
    {
        SelectMothership(null);
        base.OnReconnected(sender, e);
    }

    internal void SelectMothership(string channelName)
    {
        ChatChannels existing = ChannelCollection.FirstOrDefault(channel => channel.GetChannelType() == ChatChannels.ChannelType.Mothership);
        if (existing == null)
        {
            // A null name falls back to the world handler's current name, and the refresh and
            // reconnect paths pass null.
            mothershipChannelName = channelName ?? WorldChannelHandler.GetName();
            ChatChannels channel = ChannelCollection.AddMothershipChannel(mothershipChannelName);
            channel.adzv(this);
            mothershipChannel = channel;
        }
        SetCurrentChannel(mothershipChannel);
        AddSystemMessage(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518535547)));
    }

    protected override void SendToTeam()
    {
        throw new Exception(StringResolver.ResolveString(1518535514));
    }

    protected override bool IsSimulationSession()
    {
        return false;
    }

    private void OnChannelNameChanged(string channelName)
    {
        // Nothing happens before a mothership channel exists or when the name is unchanged.
        if (mothershipChannel != null && channelName != mothershipChannelName)
        {
            mothershipChannelName = channelName;
            // Leaving first removes the channel from the collection, so SelectMothership finds
            // none and creates one under the new name.
            LeaveMothershipChannel(true);
            SelectMothership(channelName);
        }
    }

    private void OnWorldJoined(Dictionary<string, string> data, string channelName)
    {
        // The name is passed to TextFilter.AllowName before the channel is switched.
        TextFilter.AllowName(channelName);
        OnChannelNameChanged(channelName);
    }

    private void OnWorldChanged(string channelName)
    {
        TextFilter.AllowName(channelName);
        OnChannelNameChanged(channelName);
    }

    private void LeaveMothershipChannel(bool notify)
    {
        ChatChannels channel = ChannelCollection.FirstOrDefault(IsMothershipChannel);
        if (channel != null)
        {
            // Connection loss and renames pass notify as true, and ClearGlobalChannel passes
            // false.
            ChannelCollection.UnregisterChannel(channel, notify);
        }
    }

    protected override void RegisterWorldHandlers()
    {
        WorldChannelHandler.AddValuesListener(OnWorldJoined);
        WorldChannelHandler.AddNameListener(OnWorldChanged);
        WorldChannelHandler.AddFlagListener(OnWorldStateChanged);
    }

    protected override void UnregisterWorldHandlers()
    {
        WorldChannelHandler.RemoveValuesListener(OnWorldJoined);
        WorldChannelHandler.RemoveNameListener(OnWorldChanged);
        WorldChannelHandler.RemoveFlagListener(OnWorldStateChanged);
    }

    private void OnWorldStateChanged(bool active)
    {
        // Chat is shown only when the presenter is visible and the world is active.
        ChatStore.SetChatVisible(isVisible && active);
    }

    private static bool IsMothershipChannel(ChatChannels channel)
    {
        return channel.GetChannelType() == ChatChannels.ChannelType.Mothership;
    }
}
