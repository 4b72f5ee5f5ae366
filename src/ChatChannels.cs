using System;
using System.Collections.Generic;

internal abstract class ChatChannels : ChatModule
{
    public enum ChannelType
    {
        Mothership,
        Platoon,
        Friend,
        Simulation,
        SinglePlayer
    }

    protected string channelName;
    protected ConnectionConfig connection;
    protected List<TimedNotice> channelState;
    private ChatPresenterBase _presenter;

    protected ChatChannels(ChatPresenterBase presenter)
    {
        _presenter = presenter;
    }

    public abstract ChannelType GetConnectionKind();

    protected abstract void Connect();

    public abstract void Disconnect();

    public ChannelType GetChannelType()
    {
        return GetConnectionKind();
    }

    public string adzr()
    {
        return channelName;
    }

    public void adzv(ChatPresenterBase presenter)
    {
        _presenter = presenter;
        if (connection != null)
        {
            connection.Subscribe(channelName, this);
        }
    }

    public void InvokeHandler(TimedNotice notice, object data)
    {
        channelState.Add(notice);
        if (_presenter != null)
        {
            _presenter.InvokeHandler(notice, this);
        }
    }

    public void adzy(TimedNotice systemMessage)
    {
        channelState.Add(systemMessage);
    }

    public void adzx(PlayerSessionInfo sessionInfo)
    {
        channelState.Add(sessionInfo);
    }

    public List<TimedNotice> adzt()
    {
        return new List<TimedNotice>(channelState);
    }

    public void SendChannelMessage(NamedToggle message, WeakAction<NamedToggle> onSent)
    {
        connection.SendMessage(GetConnectionKind(), channelName, message, onSent, new WeakAction<ChatReasonCode>(OnSendRejected), OnSendFailed);
    }

    protected List<TimedNotice> CreateChannelState()
    {
        return new List<TimedNotice>();
    }

    protected void Initialise()
    {
        channelState.Clear();
    }

    protected void OnJoinResult(Exception error)
    {
        if (error != null)
        {
            Utility.Console.LogException(error);
        }
    }

    protected void OnLeaveResult(Exception error)
    {
        if (error != null)
        {
            Utility.Console.LogException(error);
        }
    }

    private void OnSendRejected(ChatReasonCode reason)
    {
        Utility.Console.LogWarning(channelName + ":" + reason);
    }

    private void OnSendFailed(Exception error)
    {
        Utility.Console.LogException(error);
    }
}
