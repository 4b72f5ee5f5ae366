// Stand-in for the engine's LayerMask: the table of layer names, with the built-in layers and user layers assigned on first use.
namespace UnityEngine
{
    public struct LayerMask
    {
        private const int FirstUserLayer = 8;
        private const int LayerCount = 32;

        private static readonly string[] _layerNames = CreateBuiltInLayers();
        private static readonly object _lock = new object();

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            lock (_lock)
            {
                for (int i = 0; i < LayerCount; i++)
                {
                    if (_layerNames[i] == layerName)
                    {
                        return i;
                    }
                }
                for (int i = FirstUserLayer; i < LayerCount; i++)
                {
                    if (_layerNames[i] == null)
                    {
                        _layerNames[i] = layerName;
                        return i;
                    }
                }
            }
            return -1;
        }

        private static string[] CreateBuiltInLayers()
        {
            string[] names = new string[LayerCount];
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }
    }
}
