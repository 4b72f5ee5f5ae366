// Stand-in for HOTween's ABSTweenComponent: the common part of tweeners and sequences; plays, loops (-1 for ever), restarts, completes with its callback and is killed.
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
    public abstract class ABSTweenComponent
    {
        private int _loops = 1;
        private float _fullElapsed;
        private bool _started;
        private bool _isPaused;
        private bool _isComplete;
        private bool _isKilled;

        internal ABSTweenComponent()
        {
        }

        public int loops
        {
            get { return _loops; }
            set { _loops = value; }
        }

        internal Sequence Parent { get; set; }

        internal TweenDelegate.TweenCallback Completed { get; set; }

        internal bool IsRunning
        {
            get { return !_isPaused && !_isComplete && !_isKilled && Parent == null; }
        }

        internal bool HasStarted
        {
            get { return _started; }
        }

        internal abstract float Duration { get; }

        internal void SetPaused(bool paused)
        {
            _isPaused = paused;
        }

        public void Play()
        {
            if (_isKilled)
            {
                return;
            }
            _isPaused = false;
            HOTween.Track(this);
        }

        public void Restart()
        {
            if (_isKilled)
            {
                return;
            }
            _isComplete = false;
            _fullElapsed = 0f;
            GotoFull(0f);
            Play();
        }

        public void Kill()
        {
            _isKilled = true;
        }

        internal void Advance(float deltaTime)
        {
            if (!IsRunning)
            {
                return;
            }
            GotoFull(_fullElapsed + deltaTime);
        }

        internal void ApplyLocal(float position)
        {
            EnsureStarted();
            ApplyAt(position);
        }

        private void GotoFull(float position)
        {
            EnsureStarted();
            _fullElapsed = position;
            float duration = Duration;
            if (duration <= 0f || (_loops >= 0 && position >= duration * (_loops < 1 ? 1 : _loops)))
            {
                ApplyAt(duration > 0f ? duration : 0f);
                if (!_isComplete)
                {
                    _isComplete = true;
                    Completed?.Invoke();
                }
                return;
            }
            ApplyAt(position % duration);
        }

        private void EnsureStarted()
        {
            if (!_started)
            {
                _started = true;
                Startup();
            }
        }

        protected abstract void Startup();

        protected abstract void ApplyAt(float position);
    }
}
