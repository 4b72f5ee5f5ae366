using System;
using System.Collections.Generic;

internal sealed class MatchChatService
{
    private readonly List<KeyValuePair<string, string>> _history = new List<KeyValuePair<string, string>>();
    private Action<string, string> _messageReceived = delegate { };

    public IList<KeyValuePair<string, string>> History
    {
        get { return _history.AsReadOnly(); }
    }

    public void AddMessageListener(Action<string, string> listener)
    {
        _messageReceived += listener;
    }

    public void RemoveMessageListener(Action<string, string> listener)
    {
        _messageReceived -= listener;
    }

    public void Post(string sender, string message)
    {
        _history.Add(new KeyValuePair<string, string>(sender, message));
        _messageReceived(sender, message);
    }
}
