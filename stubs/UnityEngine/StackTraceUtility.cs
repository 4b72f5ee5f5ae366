// Stand-in for the engine's StackTraceUtility: the current call stack as text.
using System;

namespace UnityEngine
{
    public static class StackTraceUtility
    {
        public static string ExtractStackTrace()
        {
            return Environment.StackTrace;
        }
    }
}
