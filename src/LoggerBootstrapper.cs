using System;
using System.IO;

internal static class LoggerBootstrapper
{
    private static readonly object _sync = new object();
    private static TextWriter _originalOut;
    private static StreamWriter _bufferedOut;

    public static void EnableUnityConsole()
    {
        lock (_sync)
        {
            if (_bufferedOut != null)
            {
                return;
            }
            _originalOut = Console.Out;
            _bufferedOut = new StreamWriter(Console.OpenStandardOutput());
            _bufferedOut.AutoFlush = false;
            Console.SetOut(TextWriter.Synchronized(_bufferedOut));
            AppDomain.CurrentDomain.ProcessExit += OnProcessExit;
        }
    }

    public static void Flush()
    {
        lock (_sync)
        {
            if (_bufferedOut != null)
            {
                Console.Out.Flush();
            }
        }
    }

    private static void OnProcessExit(object sender, EventArgs args)
    {
        Close();
    }

    public static void Close()
    {
        lock (_sync)
        {
            if (_bufferedOut == null)
            {
                return;
            }
            Console.Out.Flush();
            Console.SetOut(_originalOut);
            _bufferedOut.Dispose();
            _bufferedOut = null;
            AppDomain.CurrentDomain.ProcessExit -= OnProcessExit;
            _originalOut = null;
        }
    }
}
