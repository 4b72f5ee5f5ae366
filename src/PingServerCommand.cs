/*
 * Pings the address from the injected server info and reports the outcome in an error window.
 * Inject stores a server label. Execute starts a TaskRunner coroutine that polls a Unity Ping once
 * per frame until the ping completes or the timeout passes. A logged message and a localized title
 * and body are then built from the address, port and label. Both outcomes end in the error window,
 * whose button action runs a SendBonusFlushCommand at most once per command instance.
 */
using System;
using System.Collections;
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal sealed class PingServerCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private string _serverLabel;
    private IGameObjectFactory _gameObjectFactory;
    private bool _flushSent;
    /// <summary>
    /// Timeout in seconds that Execute passes to WaitForPing.
    /// </summary>
    private float _pingTimeout = 5f;

    [Inject]
    public GameModeProvider NetworkStatusService { private get; set; }

    [Inject]
    public IGuiNavigator InputBlocker { private get; set; }

    [Inject]
    public CommandBuilder RetryCommandFactory { private get; set; }

    [Inject]
    public IEffectsPool ServerInfo { private get; set; }

    public ICommand Inject(object data)
    {
        _serverLabel = data as string;
        return this;
    }

    public void Execute()
    {
        TaskRunner.Instance.Run(WaitForPing(_pingTimeout), true);
    }

    /// <summary>
    /// Stores a factory and returns this, so the call can be chained.
    /// </summary>
    public ICommand WithFactory(IGameObjectFactory factory)
    {
        _gameObjectFactory = factory;
        return this;
    }

    private void ReportPingResult(bool timedOut)
    {
        string title, body;
        // The timed-out and completed branches differ only in the log prefix and the string-table
        // key for the body; both use the same title key.
        if (timedOut)
        {
            RemoteLogger.LogErrorCached(string.Concat(new object[] { StringResolver.ResolveString(1518507329), ServerInfo.GetAddress(), StringResolver.ResolveString(1518598767), ServerInfo.GetPort(), StringResolver.ResolveString(1518507290), _serverLabel, StringResolver.ResolveString(1518580713) }), StringResolver.ResolveString(1518504693), null, null);
            title = StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518504666));
            body = StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518504624));
        }
        else
        {
            RemoteLogger.LogErrorCached(string.Concat(new object[] { StringResolver.ResolveString(1518504619), ServerInfo.GetAddress(), StringResolver.ResolveString(1518598767), ServerInfo.GetPort(), StringResolver.ResolveString(1518507290), _serverLabel, StringResolver.ResolveString(1518580713) }), StringResolver.ResolveString(1518504693), null, null);
            title = StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518504666));
            body = StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518504558));
        }

        // Placeholder tokens in the localized body are replaced with the address, the port and the
        // label, in that order.
        body = body.Replace(StringResolver.ResolveString(1518504502), ServerInfo.GetAddress());
        body = body.Replace(StringResolver.ResolveString(1518504505), ServerInfo.GetPort().ToString());
        body = body.Replace(StringResolver.ResolveString(1518504494), _serverLabel);
        // Keyboard input is switched off before the error window is shown.
        InputBlocker.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);

        GenericErrorData errorData = new GenericErrorData(title, body, StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518579344)), new Action(() =>
        {
            // _flushSent limits the button action, so repeated clicks build and execute the flush
            // command only once.
            if (!_flushSent)
            {
                SendBonusFlushCommand flushCommand = RetryCommandFactory.Build<SendBonusFlushCommand>();
                flushCommand.Execute();
                _flushSent = true;
            }
        }));
        ErrorWindow.ShowErrorWindow(errorData, null, true);
    }

    private IEnumerator WaitForPing(float timeoutSeconds)
    {
        Ping ping = new Ping(ServerInfo.GetAddress());
        float startTime = Time.time;
        bool timedOut = false;

        // isDone is checked before each frame yield and the timeout after it. For example, with a
        // start at 10.0s, a frame at 15.1s gives 5.1 > 5, which sets timedOut and ends the loop.
        while (!ping.isDone)
        {
            yield return null;

            if (Time.time - startTime > timeoutSeconds)
            {
                timedOut = true;
                break;
            }
        }

        ReportPingResult(timedOut);
    }
}
