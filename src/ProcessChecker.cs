/*
 * Reports whether any process with exactly the given name is still running.
 */
using System;
using System.Diagnostics;
internal sealed class ProcessChecker
{
    public static bool IsProcessRunning(string name)
    {
        try
        {
            Process[] processes = Process.GetProcesses();
            try
            {
                foreach (Process process in processes)
                {
                    if (process.ProcessName == name && !process.HasExited)
                    {
                        return true;
                    }
                }
            }
            finally
            {
                // Every process in the snapshot is disposed, including after the early return on a
                // match.
                foreach (Process process in processes)
                {
                    process.Dispose();
                }
            }
        }
        catch (Exception exception)
        {
            Utility.Console.Log("Error catching: " + exception.Message);
            // Any exception, such as one thrown by HasExited for an inaccessible process, is
            // logged and answered as running.
            return true;
        }

        return false;
    }
}
