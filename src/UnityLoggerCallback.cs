using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

internal static class UnityLoggerCallback
{
    private static readonly object _sync = new object();
    private static readonly List<Action<string, string, LogType, Thread>> _loggers = new List<Action<string, string, LogType, Thread>>();

    public static void AddLogger(Action<string, string, LogType, Thread> logger)
    {
        lock (_sync)
        {
            if (_loggers.Count == 0)
            {
                Application.logMessageReceivedThreaded += OnLogMessage;
            }
            _loggers.Add(logger);
        }
    }

    public static void RemoveLogger(Action<string, string, LogType, Thread> logger)
    {
        lock (_sync)
        {
            if (_loggers.Remove(logger) && _loggers.Count == 0)
            {
                Application.logMessageReceivedThreaded -= OnLogMessage;
            }
        }
    }

    private static void OnLogMessage(string message, string stackTrace, LogType type)
    {
        Action<string, string, LogType, Thread>[] loggers;
        lock (_sync)
        {
            loggers = _loggers.ToArray();
        }
        Thread thread = Thread.CurrentThread;
        for (int i = 0; i < loggers.Length; i++)
        {
            loggers[i](message, stackTrace, type, thread);
        }
    }
}
