using System.Collections;
using System.Collections.Generic;
using Svelto.IoC;

internal sealed class ChatService : IEnumerable<ChatChannels>
{
    private readonly List<ChatChannels> _channels = new List<ChatChannels>();

    [Inject]
    internal TimeScaleController ConnectionSource { private get; set; }

    public IEnumerator<ChatChannels> GetEnumerator()
    {
        return _channels.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public ChatChannels AddChatRoomChannel(ChatChannels.ChannelType type, string name, int subscriptionId)
    {
        ChatChannels channel = new ChatRoomChannel(ConnectionSource.GetOrCreateConnection(), type, name, subscriptionId);
        _channels.Add(channel);
        return channel;
    }

    public ChatChannels AddMothershipChannel(string channelId)
    {
        ChatChannels channel = new MothershipConnectTask(ConnectionSource.GetOrCreateConnection(), null, channelId);
        _channels.Add(channel);
        return channel;
    }

    public void UnregisterChannel(ChatChannels channel, bool disconnect)
    {
        if (channel == null || !_channels.Remove(channel))
        {
            return;
        }
        if (disconnect)
        {
            channel.Disconnect();
        }
    }

    public void ReleaseChannel(ChatChannels channel, ChatPresenterBase presenter)
    {
        UnregisterChannel(channel, true);
    }

    public ChatChannels ResolveCurrentChannel(ChatChannels current)
    {
        if (current != null && _channels.Contains(current))
        {
            return current;
        }
        return GetFirstChannel();
    }

    public int CountChannels()
    {
        return _channels.Count;
    }

    public ChatChannels GetFirstChannel()
    {
        return _channels.Count > 0 ? _channels[0] : null;
    }
}
