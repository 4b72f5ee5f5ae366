using System;
using System.Text;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class ChatModerator : IDependencyInjectable, IWaitForFrameworkDestruction
{
    void IDependencyInjectable.OnDependenciesInjected()
    {
        ChatService.RegisterCommand(StringResolver.ResolveString(1518572188), TelemetrySender.Command.AccessLevel.Moderator, StringResolver.ResolveString(1518572162), OnMuteCommand);
        ChatService.RegisterCommand(StringResolver.ResolveString(1518572041), TelemetrySender.Command.AccessLevel.Moderator, StringResolver.ResolveString(1518572537), OnMuteForeverCommand);
        ChatService.RegisterCommand(StringResolver.ResolveString(1518572509), TelemetrySender.Command.AccessLevel.Admin, StringResolver.ResolveString(1518572483), OnSuspendCommand);
        ChatService.RegisterCommand(StringResolver.ResolveString(1518572415), TelemetrySender.Command.AccessLevel.Admin, StringResolver.ResolveString(1518572399), (content) =>
        {
            string nick = content;

            if (nick.Contains(StringResolver.ResolveString(1518571773)))
                return false;

            ChatLog.AddSystemMessage(StringResolver.ResolveString(1518572031) + nick);
            ResolveCommand(nick, new FriendRequestData(ModerationAction.Suspension, String.Empty), 0, true);

            return true;
        });
        ChatService.RegisterCommand(StringResolver.ResolveString(1518572353), TelemetrySender.Command.AccessLevel.Moderator, StringResolver.ResolveString(1518572340), OnWarningCommand);
        ChatService.RegisterCommand(StringResolver.ResolveString(1518572308), TelemetrySender.Command.AccessLevel.Moderator, StringResolver.ResolveString(1518572319), (content) =>
        {
            string nick, note;
            TelemetrySender.SplitCommand(content, out nick, out note);

            if (StringUtility.IsEmpty(nick) || StringUtility.IsEmpty(note))
                return false;

            ChatLog.AddSystemMessage(StringResolver.ResolveString(1518571960) + note + StringResolver.ResolveString(1518571924) + nick);
            ResolveCommand(nick, new FriendRequestData(ModerationAction.Note, note), 0, false);

            return true;
        });

        _messageBus = ModerationFactory.Create();
        ((IMessageListener)_messageBus).Subscribe<ISanctionMessageParser, FriendRequestData>(OnPenaltyReceived);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        if (_messageBus != null)
        {
            _messageBus.Shutdown();
            _messageBus = null;
        }
    }

    [Inject] internal TelemetrySender    ChatService       { get; private set; }

    [Inject] internal ChatPresenterBase  ChatLog           { get; private set; }

    [Inject] internal DataServiceFactory ServiceFactory    { get; private set; }

    [Inject] internal IRobotCommander    ModerationFactory { get; private set; }

    bool OnMuteCommand(string content)
    {
        if (StringUtility.IsEmpty(content))
            return false;

        string nick, arguments;
        TelemetrySender.SplitCommand(content, out nick, out arguments);

        if (StringUtility.IsEmpty(nick))
            return false;

        string reason   = null;
        int    duration = 1;

        if (!StringUtility.IsEmpty(arguments))
        {
            int separatorIndex  = arguments.LastIndexOf(StringResolver.ResolveString(1518571773), StringComparison.Ordinal);
            string durationText = arguments.Substring(separatorIndex + 1);

            if (separatorIndex != -1 && int.TryParse(durationText, out duration))
            {
                if (duration < 1)
                {
                    ChatLog.AddSystemMessage(StringResolver.ResolveString(1518571749));

                    return true;
                }

                reason = arguments.Substring(0, separatorIndex);
            }
            else
            {
                duration = 1;
                reason   = arguments;
            }

            if (duration > 1 && StringUtility.IsEmpty(reason))
                return false;

            int numericReason;
            if (int.TryParse(reason, out numericReason))
                return false;
        }

        var log = string.Format(StringResolver.ResolveString(1518571726), nick, duration);

        if (reason != null)
            log += string.Format(StringResolver.ResolveString(1518571690), reason);
        else
            log += StringResolver.ResolveString(1518571650);

        ChatLog.AddSystemMessage(log);
        ResolveCommand(nick, new FriendRequestData(ModerationAction.Mute, reason), duration, false);

        return true;
    }

    bool OnMuteForeverCommand(string content)
    {
        if (StringUtility.IsEmpty(content))
            return false;

        string nick = content;

        if (nick.Contains(StringResolver.ResolveString(1518571773)))
            return false;

        ChatLog.AddSystemMessage(StringResolver.ResolveString(1518571621) + nick);
        ResolveCommand(nick, new FriendRequestData(ModerationAction.Mute, String.Empty), 0, true);

        return true;
    }

    bool OnSuspendCommand(string content)
    {
        if (StringUtility.IsEmpty(content))
            return false;

        string nick, arguments;
        TelemetrySender.SplitCommand(content, out nick, out arguments);

        if (StringUtility.IsEmpty(nick))
            return false;

        if (StringUtility.IsEmpty(arguments))
            return false;

        string reason;
        int    duration;

        int separatorIndex  = arguments.LastIndexOf(StringResolver.ResolveString(1518571773), StringComparison.Ordinal);
        string durationText = arguments.Substring(separatorIndex + 1);

        if (separatorIndex != -1 && int.TryParse(durationText, out duration))
        {
            if (duration < 1)
            {
                ChatLog.AddSystemMessage(StringResolver.ResolveString(1518571600));

                return true;
            }

            reason = arguments.Substring(0, separatorIndex);
        }
        else
        {
            duration = -1;
            reason   = arguments;
        }

        if (StringUtility.IsEmpty(reason))
            return false;

        int numericReason;
        if (int.TryParse(reason, out numericReason))
            return false;

        var log = string.Format(StringResolver.ResolveString(1518571577), nick);

        if (duration < 0)
            log += StringResolver.ResolveString(1518571542);
        else
            log += string.Format(StringResolver.ResolveString(1518571521), duration);

        log += string.Format(StringResolver.ResolveString(1518571690), reason);

        ChatLog.AddSystemMessage(log);
        ResolveCommand(nick, new FriendRequestData(ModerationAction.Suspension, reason), duration, false);

        return true;
    }

    bool OnWarningCommand(string content)
    {
        string nick, message;
        TelemetrySender.SplitCommand(content, out nick, out message);

        if (StringUtility.IsEmpty(nick) || StringUtility.IsEmpty(message))
            return false;

        ChatLog.AddSystemMessage(StringResolver.ResolveString(1518571988) + nick + StringResolver.ResolveString(1518571995) + message + StringResolver.ResolveString(1518571952));
        ResolveCommand(nick, new FriendRequestData(ModerationAction.Warning, message), 0, false);

        return true;
    }

    void ResolveCommand(string name, FriendRequestData chatArg, int duration, bool isInfinite)
    {
        var command = new ModerationParameters();
        command.playerName = name;
        command.penalty    = chatArg;
        command.duration   = duration;
        command.isInfinite = isInfinite;

        ((IServiceRequestFactory)ServiceFactory).Create<ModerationRequest, ModerationParameters>(command)
                            .SetAnswer(new ServiceAnswer(() => OnModerationSent(name, chatArg), OnModerationFailed))
                            .Execute();
    }

    void OnModerationFailed(ServiceBehaviour service)
    {
        var reasonCode = (ChatReasonCode)service.errorCode;

        if (reasonCode != ChatReasonCode.STR_CHAT_REASON_UNEXPECTED_ERROR)
            ChatLog.AddSystemMessage(StringTableBase<StringTable>.Instance.GetString(reasonCode.ToString()));
        else
            ErrorWindow.ShowServiceErrorWindow(service);
    }

    void OnModerationSent(string name, FriendRequestData chatArg)
    {
        ChatLog.AddSystemMessage(StringResolver.ResolveString(1518571928));
    }

    void OnPenaltyReceived(FriendRequestData chatArg)
    {
        string title, button, body;
        Action onConfirm;

        switch (chatArg.penaltyType)
        {
            case ModerationAction.Warning:
                title     = StringResolver.ResolveString(1518571891);
                button    = StringResolver.ResolveString(1518571884);
                body      = StringResolver.ResolveString(1518571865);
                onConfirm = () => AcknowledgePenalty(chatArg);
                break;
            case ModerationAction.Mute:
                title     = StringResolver.ResolveString(1518571825);
                button    = StringResolver.ResolveString(1518571884);
                body      = StringResolver.ResolveString(1518571811);
                onConfirm = () => AcknowledgePenalty(chatArg);
                break;
            case ModerationAction.Suspension:
                title     = StringResolver.ResolveString(1518571780);
                button    = StringResolver.ResolveString(1518573296);
                body      = StringResolver.ResolveString(1518573286);
                onConfirm = GameQuitter.QuitGame;
                break;
            default:
                throw new Exception(StringResolver.ResolveString(1518573273));
        }

        var builder = new StringBuilder();
        builder.AppendFormat(StringResolver.ResolveString(1518573238),
                             StringTableBase<StringTable>.Instance.GetString(body),
                             StringTableBase<StringTable>.Instance.GetReplaceString(StringResolver.ResolveString(1518573220), StringResolver.ResolveString(1518573204), chatArg.reason));

        title  = StringTableBase<StringTable>.Instance.GetString(title);
        button = StringTableBase<StringTable>.Instance.GetString(button);

        ErrorWindow.ShowErrorWindow(new GenericErrorData(title, builder.ToString(), button, onConfirm), null, false);
    }

    void AcknowledgePenalty(FriendRequestData chatArg)
    {
        ((IServiceRequestFactory)ServiceFactory).Create<AcknowledgePenaltyRequest, FriendRequestData>(chatArg).Execute();
    }

    MessageBus _messageBus;
}
