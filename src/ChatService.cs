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

    public ChatChannels rrn(ChatChannels.ChannelType type, string name, int subscriptionId)
    {
        ChatChannels channel = new ChatRoomChannel(ConnectionSource.yse(), type, name, subscriptionId);
        _channels.Add(channel);
        return channel;
    }

    public ChatChannels rrm(string channelId)
    {
        ChatChannels channel = new MothershipConnectTask(ConnectionSource.yse(), null, channelId);
        _channels.Add(channel);
        return channel;
    }

    public void rrr(ChatChannels channel, bool disconnect)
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

    public void rrs(ChatChannels channel, ChatPresenterBase presenter)
    {
        rrr(channel, true);
    }

    public ChatChannels rru(ChatChannels current)
    {
        if (current != null && _channels.Contains(current))
        {
            return current;
        }
        return rrv();
    }

    public int rrl()
    {
        return _channels.Count;
    }

    public ChatChannels rrv()
    {
        return _channels.Count > 0 ? _channels[0] : null;
    }
}
