// Stand-in for the engine's SystemInfo: facts about the machine, taken from the runtime; there is no graphics device.
using System;
using System.Runtime.InteropServices;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        public static string processorType
        {
            get { return RuntimeInformation.ProcessArchitecture + ", " + Environment.ProcessorCount + " cores"; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }

        public static int graphicsShaderLevel
        {
            get { return 0; }
        }

        public static string graphicsDeviceName
        {
            get { return "Null Device"; }
        }

        public static GraphicsDeviceType graphicsDeviceType
        {
            get { return GraphicsDeviceType.Null; }
        }

        public static int graphicsDeviceID
        {
            get { return 0; }
        }
    }
}
