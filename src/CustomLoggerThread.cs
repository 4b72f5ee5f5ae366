/*
 * Collects Unity log messages from any thread and writes them out in batches from a low-priority
 * background thread, so a burst of identical errors costs one line of output instead of many.
 * OnLog hashes each message with its stack trace into a key and either stores a new entry or bumps
 * the count of the existing one. About every five seconds the worker thread calls FlushLogger,
 * which writes every entry with a nonzero count in order of first occurrence and then zeroes its
 * count. The dictionary is shared between the logging threads, the worker thread and the Unity
 * lifecycle methods, which also flush on enable and on quit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// This will batch errors to limit the impact they have on the UI thread
/// </summary>
public class CustomLoggerThread : MonoBehaviour
{
    const uint SEED = 0x8862C0;
    static volatile bool _quitThread;
    static ConcurrentDictionary<uint, LogEntry> _batchedErrorLogs = new ConcurrentDictionary<uint, LogEntry>();
    static Dictionary<string, string> _details = new Dictionary<string, string>();
    static Thread _lowPrioThread;
    static volatile bool _isFlushing;
    static volatile int _priority;


    /// <summary>
    /// Runs once for the type: it hooks OnLog into the Unity log callback and starts the background
    /// worker, so batching begins before any instance exists.
    /// </summary>
    static CustomLoggerThread()
    {
        LoggerBootstrapper.EnableUnityConsole();
        UnityLoggerCallback.AddLogger(OnLog);

		_lowPrioThread = new Thread(StartQueue) {IsBackground = true};
		_lowPrioThread.Priority = ThreadPriority.BelowNormal;
		_lowPrioThread.Start();
    }

	/// <summary>
	/// Waits one second before the first flush, then flushes this batch and the bootstrapper every
	/// five seconds until OnApplicationQuit sets _quitThread.
	/// </summary>
	static void StartQueue(object o)
	{
		Thread.Sleep( 1000 );
		Thread.MemoryBarrier();
		while (!_quitThread)
		{
			FlushLogger();
			LoggerBootstrapper.Flush();
			Thread.Sleep( 5000 );
			Thread.MemoryBarrier();
		}
	}

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    struct LogEntry
    {
        readonly string _condition;
        readonly string _stacktrace;
        readonly DateTime _time;
        public ushort _count;
        public bool isError;

        public LogEntry(string condition, string stacktrace, LogType type, DateTime time)
        {
            _count = 1;
            _condition = condition;
            _stacktrace = stacktrace;
            isError = type == LogType.Error || type == LogType.Exception;
            _time = time;
        }

        public string GetMessage()
        {
            return _condition;
        }
        public string GetStackTrace()
        {
            return _stacktrace;
        }
        public DateTime GetTimestamp()
        {
            return _time;
        }
    }

    /// <summary>
    /// Messages with the same condition and stack trace hash to the same key, so three identical
    /// errors between flushes become one entry with _count 3 and the first one's timestamp.
    /// </summary>
    static void OnLog(string condition, string stacktrace, LogType type, Thread thread)
    {
        var fullErrorMessage = FastConcatUtility.FastConcat(condition, stacktrace);
        var bytes = Encoding.UTF8.GetBytes(fullErrorMessage);
        var key = Murmur3.MurmurHash3_x86_32(bytes, (uint)bytes.Length, SEED);
        Thread.MemoryBarrier();
        var log = new LogEntry(condition, stacktrace, type, DateTime.UtcNow);
        // The update delegate receives a copy of the struct, so the incremented copy must be
        // returned to be stored.
        _batchedErrorLogs.AddOrUpdate(key, log, (k, v) =>
        {
            v._count++;
            return v;
        });
        Thread.MemoryBarrier();
        // Counts the messages received since the last flush; FlushLogger resets it to 0.
        Interlocked.Add(ref _priority, 1);
    }
    
    /// <summary>
    /// Works on a snapshot array so logging threads can keep adding entries while it writes.
    /// </summary>
    static void FlushLogger()
    {
        Thread.MemoryBarrier();

        lock (_details)
        {
            if (_isFlushing)
            {
                return;
            }
            _isFlushing = true;
        }
        Thread.MemoryBarrier();

        var snapshot = _batchedErrorLogs.ToArray();
        Array.Sort(snapshot, _comparison);
        for (int i = 0; i < snapshot.Length; i++)
        {
            var pair = snapshot[i];
            var log = pair.Value;
            var count = log._count;
            // An entry already written and reset since its last occurrence has count 0 and is
            // skipped.
            if (count == 0)
                continue;

            var repeated = log._count.ToString();

            _details.Clear();
            _details["Occurances"] = repeated;
            
            Utility.Console.SystemLog(FastConcatUtility.FastConcat("Time: ", log.GetTimestamp().ToString(@"yyyy-MM-dd HH:mm:ss"), FastConcatUtility.FastConcat("\nOccurances: ", repeated, "\n", log.GetMessage())));
            var stacktrace = log.GetStackTrace();
            if (!string.IsNullOrEmpty(stacktrace))
                Utility.Console.SystemLog(stacktrace);

            // Entries are reduced by the written count rather than removed, so a later repeat
            // increments under the same key; if the key was cleared meanwhile, a default entry
            // with count 0 is added and skipped next time.
            _batchedErrorLogs.AddOrUpdate(pair.Key, new LogEntry(), (k, v) =>
            {
                v._count = (ushort)(v._count > count ? v._count - count : 0);
                return v;
            });
        }

        _isFlushing = false;
        _priority = 0;
        Thread.MemoryBarrier();
    }

    static readonly Comparison<KeyValuePair<uint, LogEntry>> _comparison = Comparison;
    /// <summary>
    /// Orders entries by the timestamp of their first occurrence, oldest first.
    /// </summary>
    static int Comparison(KeyValuePair<uint, LogEntry> a, KeyValuePair<uint, LogEntry> b)
    {
        var log = a.Value;
        var time = log.GetTimestamp();
        return time.CompareTo(b.Value.GetTimestamp());
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Writes whatever is pending, then drops every entry including the zeroed ones.
    /// </summary>
    void OnEnable()
    {
        FlushLogger();
        _batchedErrorLogs.Clear();
    }

    /// <summary>
    /// Stops the worker loop and flushes the last batch on the main thread before closing the
    /// logger.
    /// </summary>
    void OnApplicationQuit()
    {
        _quitThread = true;
        Thread.MemoryBarrier();
        FlushLogger();
        LoggerBootstrapper.Close();
    }
}
