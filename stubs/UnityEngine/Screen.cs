// Stand-in for the engine's Screen: the window size, the resolutions offered and resolution changes.
namespace UnityEngine
{
    public static class Screen
    {
        private const int DefaultWidth = 1280;
        private const int DefaultHeight = 720;

        private static readonly Resolution[] _resolutions =
        {
            new Resolution { width = 1024, height = 768 },
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1920, height = 1080 }
        };

        public static int width { get; private set; } = DefaultWidth;

        public static int height { get; private set; } = DefaultHeight;

        public static Resolution[] resolutions
        {
            get { return (Resolution[])_resolutions.Clone(); }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }

        internal static void ResetState()
        {
            width = DefaultWidth;
            height = DefaultHeight;
        }
    }
}
