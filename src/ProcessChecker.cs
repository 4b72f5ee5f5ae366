using System;
using System.Diagnostics;
internal sealed class ProcessChecker
{
    public static bool IsProcessRunning(string name)
    {
        try
        {
            Process[] processes = Process.GetProcesses();
            foreach (Process process in processes)
            {
                if (!process.HasExited && process.ProcessName == name)
                {
                    return true;
                }
            }
        }
        catch (Exception exception)
        {
            Utility.Console.Log("Error catching: " + exception.Message);
            return true;
        }

        return false;
    }
}
