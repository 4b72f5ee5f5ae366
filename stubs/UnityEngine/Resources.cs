// Stand-in for the engine's Resources: assets by path, as the start program registers them, else a blank inactive GameObject named after the path.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            if (_assets.TryGetValue(path, out asset) && asset)
            {
                return asset;
            }
            GameObject placeholder = new GameObject(path, false);
            placeholder.SetActive(false);
            _assets[path] = placeholder;
            return placeholder;
        }

        internal static void Add(string path, Object asset)
        {
            _assets[path] = asset;
        }

        internal static void Clear()
        {
            _assets.Clear();
        }
    }
}
