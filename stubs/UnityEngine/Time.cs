// Stand-in for the engine's Time: game time, frame count and time steps, advanced by the frame loop.
namespace UnityEngine
{
    public static class Time
    {
        private const double FrameStep = 1.0 / 60.0;

        private static double _time;
        private static double _unscaledTime;
        private static double _fixedTime;
        private static int _frameCount;
        private static float _timeScale = 1f;
        private static float _fixedDeltaTime = 0.02f;

        public static float time
        {
            get { return (float)CurrentTime; }
        }

        public static float deltaTime
        {
            get { return InFixedStep ? _fixedDeltaTime : (float)(FrameStep * _timeScale); }
        }

        public static float fixedDeltaTime
        {
            get { return _fixedDeltaTime; }
            set { _fixedDeltaTime = value; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)_unscaledTime; }
        }

        public static int frameCount
        {
            get { return _frameCount; }
        }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }

        internal static bool InFixedStep { get; private set; }

        internal static double CurrentTime
        {
            get { return InFixedStep ? _fixedTime : _time; }
        }

        internal static void BeginFrame()
        {
            _frameCount++;
        }

        internal static bool BeginFixedStep()
        {
            if (_fixedDeltaTime <= 0f || _fixedTime > _time + 1e-9)
            {
                return false;
            }
            InFixedStep = true;
            return true;
        }

        internal static void EndFixedStep()
        {
            InFixedStep = false;
            _fixedTime += _fixedDeltaTime;
        }

        internal static void EndFrame()
        {
            _time += FrameStep * _timeScale;
            _unscaledTime += FrameStep;
        }

        internal static void Reset()
        {
            _time = 0.0;
            _unscaledTime = 0.0;
            _fixedTime = 0.0;
            _frameCount = 0;
            _timeScale = 1f;
            _fixedDeltaTime = 0.02f;
            InFixedStep = false;
        }
    }
}
