using System;
using System.Collections.Generic;
using Svelto.Factories;
using Svelto.ServiceLayer;

internal static class ErrorWindow
{
    private sealed class Message
    {
        public GenericErrorData data;
        public Action onClosed;
    }

    private static readonly List<Message> _messages = new List<Message>();

    public static GenericErrorData currentMessage
    {
        get { return _messages.Count > 0 ? _messages[0].data : null; }
    }

    public static void Init(IGameObjectFactory gameObjectFactory)
    {
        _messages.Clear();
    }

    public static void Dispose()
    {
        _messages.Clear();
    }

    public static void ClearAllMessages()
    {
        _messages.Clear();
    }

    public static void ShowErrorWindow(GenericErrorData data, Action onClosed, bool overlay)
    {
        Message message = new Message { data = data, onClosed = onClosed };
        if (overlay || _messages.Count == 0)
        {
            _messages.Insert(0, message);
            Utility.Console.LogError(data.title + ": " + data.body);
        }
        else
        {
            _messages.Add(message);
        }
    }

    public static void ShowServiceErrorWindow(ServiceBehaviour behaviour)
    {
        ShowServiceErrorWindow(behaviour, null);
    }

    public static void ShowServiceErrorWindow(ServiceBehaviour behaviour, Action onClosed)
    {
        GenericErrorData data = new GenericErrorData(behaviour.errorTitle, behaviour.errorBody, behaviour.mainText, behaviour.alternativeText,
            () => behaviour.MainBehaviour(), behaviour.alternativeText != null ? new Action(() => behaviour.Alternative()) : null);
        ShowErrorWindow(data, onClosed, true);
    }

    public static void Close(bool alternativeButton)
    {
        if (_messages.Count == 0)
        {
            return;
        }
        Message closed = _messages[0];
        _messages.RemoveAt(0);
        Action buttonAction = alternativeButton ? closed.data.onAlternativeButton : closed.data.onButton;
        if (buttonAction != null)
        {
            buttonAction();
        }
        if (closed.onClosed != null)
        {
            closed.onClosed();
        }
        if (_messages.Count > 0)
        {
            Utility.Console.LogError(_messages[0].data.title + ": " + _messages[0].data.body);
        }
    }
}
