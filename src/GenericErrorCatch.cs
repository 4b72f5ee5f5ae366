using System.Threading;
using UnityEngine;

internal static class GenericErrorCatch
{
    private static bool _initialized;

    public static void Init()
    {
        if (_initialized)
        {
            return;
        }
        _initialized = true;
        UnityLoggerCallback.AddLogger(OnLog);
    }

    private static void OnLog(string message, string stackTrace, LogType type, Thread thread)
    {
        if (type != LogType.Exception)
        {
            return;
        }
        string title = StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.LoginError.Error);
        ErrorWindow.ShowErrorWindow(new GenericErrorData(title, message), null, true);
    }
}
